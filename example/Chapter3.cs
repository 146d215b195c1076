// Chapter 3: to be built.
using System;

public static partial class Scenes
{
    static void Chapter3() => throw new NotImplementedException();
}
