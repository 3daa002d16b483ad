/*
 * Holds a From and To index pair plus a LastCard flag; ToString joins them with hyphens, for
 * example "3-5-False".
 */
using UnityEngine;

public class HintObj  {

    public int From;
    public int To;
    public bool LastCard;
    public HintObj(int from, int to,bool lastcard=false)
    {
        From = from;
        To = to;
        LastCard = lastcard;
    }

    public override string ToString()
    {
        return string.Format("{0}-{1}-{2}", From, To,LastCard);
    }
}
