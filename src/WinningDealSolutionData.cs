/*
 * Plain data holder for a solved deal's type, name, step, time and solution string.
 */
using UnityEngine;

public class WinningDealSolutionData
{
    public int type;
    public string name;
    public int step;
    public int time;
    public string solution;
}
