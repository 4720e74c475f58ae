/*
 * Research module type that adds nothing to the inherited researched flag.
 */
using System;
using UnityEngine;

[Serializable]
public class ConstructionResearch : ResearchModule
{
}
