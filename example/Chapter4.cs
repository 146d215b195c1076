// Chapter 4: to be built.
using System;

public static partial class Scenes
{
    static void Chapter4() => throw new NotImplementedException();
}
