/*
 * Research module variant with no members beyond the inherited researched flag.
 */
using System;
using UnityEngine;

[Serializable]
public class ModifiersResearch : ResearchModule
{
}
