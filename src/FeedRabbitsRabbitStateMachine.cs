/*
 * Holds the rabbit's current state and swaps states by calling Out on the old one before Enter on
 * the new one. Drinking, sleeping and eating are built as FeedRabbitsRabbitStateSequence objects,
 * filled in order and entered as a single state. A pending next state can be stored and applied
 * later, but any ChangeState discards it. Update only forwards to the current state.
 */
using UnityEngine;

public class FeedRabbitsRabbitStateMachine {

    private FeedRabbitsRabbit owner;
    private FeedRabbitsRabbitState<FeedRabbitsRabbit> curState;
    private FeedRabbitsRabbitState<FeedRabbitsRabbit> nextState;
	
	public FeedRabbitsRabbitStateMachine(FeedRabbitsRabbit rabbit)
	{
        owner = rabbit;
        // Starting in Waiting guarantees curState is set, which GetCurrentStateType relies on.
        ChangeState(new FeedRabbitsRabbitStateWaiting());
	}
    public FeedRabbitsRabbitStateType GetCurrentStateType()
    {
        return curState.StateType;
    }

    public void SetNextState(FeedRabbitsRabbitState<FeedRabbitsRabbit>  state)
    {
        nextState = state;
    }

    public bool ChangeToNextState()
    {
        if (null != nextState)
        {
            ChangeState(nextState);
            return true;
        }
        else return false;
    }

    public void ChangeState(FeedRabbitsRabbitState<FeedRabbitsRabbit> newState)
    {
        // Cleared first so a stored next state never outlives a direct change.
        nextState = null;
        if (null != curState)
        {
            // Null only on the first change, made from the constructor.
            curState.Out(owner);
        }
        curState = newState;
        curState.Enter(owner);
    }

    public void GoToSleep(Vector3 pos)
    {
        ChangeState(GetSleepSequence(pos));
    }

    public void GoToDrink(Vector3 pos,Vector3 backPos)
    {
        // Order: walk to the water, drink, walk back to backPos, then wait.
        FeedRabbitsRabbitStateMoving moving = new FeedRabbitsRabbitStateMoving();
        moving.SetMovingTarget(pos);

        FeedRabbitsRabbitStateDrinking drinking = new FeedRabbitsRabbitStateDrinking();

        FeedRabbitsRabbitStateMoving movingBack = new FeedRabbitsRabbitStateMoving();
        movingBack.SetMovingTarget(backPos);

        FeedRabbitsRabbitStateWaiting waiting = new FeedRabbitsRabbitStateWaiting();

        FeedRabbitsRabbitStateSequence sequenceState = new FeedRabbitsRabbitStateSequence();
        sequenceState.AddStateToSequence(moving);
        sequenceState.AddStateToSequence(drinking);
        sequenceState.AddStateToSequence(movingBack);
        sequenceState.AddStateToSequence(waiting);

        ChangeState(sequenceState);

    }

    private FeedRabbitsRabbitStateSequence GetSleepSequence(Vector3 sleepPos)
    {
        // No waiting step follows sleeping.
        FeedRabbitsRabbitStateMoving moving = new FeedRabbitsRabbitStateMoving();
        moving.SetMovingTarget(sleepPos);

        FeedRabbitsRabbitStateSleeping sleeping = new FeedRabbitsRabbitStateSleeping();

        FeedRabbitsRabbitStateSequence sequenceState = new FeedRabbitsRabbitStateSequence();
        sequenceState.AddStateToSequence(moving);
        sequenceState.AddStateToSequence(sleeping);

        return sequenceState;
    }

    public void Eat()
    {
        FeedRabbitsRabbitStateEating eating = new FeedRabbitsRabbitStateEating();
        FeedRabbitsRabbitStateSequence sequenceState = new FeedRabbitsRabbitStateSequence();
        sequenceState.AddStateToSequence(eating);

        // Read before ChangeState, so this is the type reported when Eat is called. A sleeping
        // rabbit goes back to sleep after eating.
        if (GetCurrentStateType() == FeedRabbitsRabbitStateType.Sleeping)
        {
            FeedRabbitsRabbitStateSleeping sleeping = new FeedRabbitsRabbitStateSleeping();
            sequenceState.AddStateToSequence(sleeping);
        }
        else
        {
            FeedRabbitsRabbitStateWaiting waiting = new FeedRabbitsRabbitStateWaiting();
            sequenceState.AddStateToSequence(waiting);
        }
        ChangeState(sequenceState);
    }
	
	public void Update(){
        if (null != curState)
        {
            curState.Update(owner);
        }
	}
}
