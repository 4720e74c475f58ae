using System.Collections.Generic;

/// <summary>
/// The command queue of a StateController, first command first.
/// </summary>
public class CharacterTaskWrapperCommandController : List<PriorityCommand>
{
}
