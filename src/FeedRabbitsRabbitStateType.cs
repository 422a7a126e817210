/// <summary>
/// Rabbit state kinds; NULL is 0, ahead of eight named states.
/// </summary>
public enum FeedRabbitsRabbitStateType
{
	NULL,
	Waiting,
	Moving,
	Drinking,
	Eating,
	EnjoyWind,
	Dragged,
	Sleeping,
	Sequence
}
