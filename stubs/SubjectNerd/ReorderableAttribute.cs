// Stand-in for SubjectNerd Reorderable Inspector (SubjectNerd.Utilities): the editor's [Reorderable] list marker.
using System;

namespace SubjectNerd.Utilities
{
    [AttributeUsage(AttributeTargets.Field)]
    public class ReorderableAttribute : Attribute { }
}
