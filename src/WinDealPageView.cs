/*
 * Declares plain data holders for win-deal entries: a name with content, and a deal with its
 * steps, time and solution.
 */
using Beebyte.Obfuscator;
using UnityEngine;

[Skip]
public class WinDealClass
{
    public string name;
    public string content;
}

[Skip]
public class WinDealWithSolution
{
    public string name;
    public string game;
    public int step;
    public int time;
    public string solution;
}
