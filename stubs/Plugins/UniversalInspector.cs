// Stand-in of the UniversalInspector plug-in: only the members the game calls.
using System;

public class UniversalInspectorActionAttribute : Attribute
{
    public string Label;
}
