/*
 * Runs its child states one after another, removing each when it reports isOver and entering the
 * next in the same frame. It reports the current child's type, so a Moving-then-Sleeping sequence
 * looks like Moving until arrival and like Sleeping after. An empty sequence is over at once.
 */
using System.Collections.Generic;
using UnityEngine;

/*
 * 存储了一系列状态的兔子状态, 用 Update 方法一个个进行每一个状态
 */
public class FeedRabbitsRabbitStateSequence : FeedRabbitsRabbitState<FeedRabbitsRabbit>
{
	public FeedRabbitsRabbitStateSequence()
	{
		stateType = FeedRabbitsRabbitStateType.Sequence;
		sequence = new List<FeedRabbitsRabbitState<FeedRabbitsRabbit>>();
	}

	public override void Enter(FeedRabbitsRabbit rabbit)
	{
		if(sequence.Count > 0)
		{
			sequence[0].Enter(rabbit);
			stateType = sequence[0].StateType;
		}
		else
		{
			isOver = true;
		}
	}

	public override void Update(FeedRabbitsRabbit rabbit)
	{
		if(isOver)
		{
			return;
		}

		if(sequence.Count > 0)
		{
			if(sequence[0].IsOver)
			{
				sequence[0].Out(rabbit);
				sequence.RemoveAt(0);

				if(sequence.Count > 0)
				{
					sequence[0].Enter(rabbit);
					stateType = sequence[0].StateType;
				}
				else
				{
					isOver = true;
					return;
				}
			}

			sequence[0].Update(rabbit);
		}
	}

	public override void Out(FeedRabbitsRabbit rabbit)
	{
		if(sequence.Count > 0)
		{
			// Only the current child gets Out; the later ones were never entered.
			sequence[0].Out(rabbit);
		}

		//是否能拖动是一个常驻的状态，不用放入到序列中处理，而是在最终的状态 Out 中进行设置
		rabbit.EnableDragging(true);
	}
}
