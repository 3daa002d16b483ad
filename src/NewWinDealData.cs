/*
 * Plain data holder grouping game, type, step, time and solution values for a won deal.
 */
using UnityEngine;

public class NewWinDealData
{
    public string game;
    public int type;
    public int step;
    public int time;
    public string solution;
}
