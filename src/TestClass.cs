/*
 * Holds one static, globally shared int list that stays null until some caller assigns it.
 */
using System.Collections.Generic;

public static class TestClass
{
    public static List<int> TestList;
}
