/*
 * Holds a Decision and the State chosen for each outcome.
 */
using System;

[Serializable]
public class Transition
{
	public Decision decision;
	public State trueState;
	public State falseState;
}
