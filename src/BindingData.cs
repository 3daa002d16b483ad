/*
 * Carries five string values with no behaviour, checks or conversions.
 */
using UnityEngine;

public class BindingData {
    public string DataId { get; set; }

    public string Score { get; set; }

    public string Rank { get; set; }

    public string Region { get; set; }

    public string Platform { get; set; }
}
