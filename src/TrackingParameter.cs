/*
 * Holds one name/value pair and formats it as name=value with both parts percent-escaped and nulls
 * turned into empty text, so "a b" and "x&y" give "a%20b=x%26y".
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class TrackingParameter {
    public TrackingParameter(string name, string value) {
        Name = name;
        Value = value;
    }

    public string Name { get; set; }
    public string Value { get; set; }

    public override string ToString() {
        return string.Format("{0}={1}", Name == null ? string.Empty : Uri.EscapeDataString(Name),
            Value == null ? string.Empty : Uri.EscapeDataString(Value));
    }

    public static string Build(List<TrackingParameter> parameters = null) {
        return String.Empty;
    }
}
