/*
 * Base for rabbit behaviour states driven through Enter, Update and Out; subclasses set stateType
 * and raise isOver when they are done.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class FeedRabbitsRabbitState<T>
{
	protected FeedRabbitsRabbitStateType stateType;
	protected List<FeedRabbitsRabbitState<T>> sequence;
	protected bool isOver;

	public abstract void Enter(T rabbit);
	public abstract void Update(T rabbit);
	public abstract void Out(T rabbit);

	public FeedRabbitsRabbitState()
	{
		stateType = FeedRabbitsRabbitStateType.NULL;
		isOver = false;
		sequence = null;
	}

	public FeedRabbitsRabbitStateType StateType
	{
		get{ return stateType; }
	}

	public bool IsOver
	{
		get{ return isOver; }
	}

	/// <summary>
	/// sequence stays null here, so only states that create the list, like
	/// FeedRabbitsRabbitStateSequence, can take additions.
	/// </summary>
	public void AddStateToSequence(FeedRabbitsRabbitState<T> state)
	{
		sequence.Add(state);
	}
}
