// Chapter 2: to be built.
using System;

public static partial class Scenes
{
    static void Chapter2() => throw new NotImplementedException();
}
