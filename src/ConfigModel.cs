/*
 * Holds two compile-time string constants, "Demo" and "Demo2", for shared use.
 */
using UnityEngine;

public class ConfigModel {
	public const string DemoScene = "Demo";
	public const string Demo2Scene = "Demo2";
}
