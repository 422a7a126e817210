/*
 * Walks a kinematic rabbit over the Ground layer toward the target given by SetMovingTarget, which
 * must be called before the state runs. Each frame it steps movingSpeed times deltaTime, follows
 * the ground height found by a downward ray, and snaps to the target once it has passed it.
 */
using UnityEngine;

public class FeedRabbitsRabbitStateMoving : FeedRabbitsRabbitState<FeedRabbitsRabbit>
{
	private Vector3 targetPos;
	private Ray ray;
	private RaycastHit hitInfo;

	public FeedRabbitsRabbitStateMoving()
	{
		stateType = FeedRabbitsRabbitStateType.Moving;
		ray = new Ray(Vector3.up * 100f , - Vector3.up);
	}

	public void SetMovingTarget(Vector3 pos)
	{
		targetPos = pos;
	}

	public override void Enter(FeedRabbitsRabbit rabbit)
	{
		rabbit.SetAnimationSpeed("run", 1.2f);
		rabbit.TryCrossFadeAnimation("run");
		rabbit.EnableDragging(false);
		rabbit.SetKinematic(true);
	}

	public override void Update(FeedRabbitsRabbit rabbit)
	{
		if(IsOver)
		{
			return;
		}

		if(!rabbit.IsKinematic())
		{
			rabbit.SetKinematic(true);
		}
		
		//求移动方向
		Vector3 moveDir = GetMovingDir(rabbit);
		
		//逐渐转向
		rabbit.transform.forward =  Vector3.Lerp(rabbit.transform.forward, moveDir, Time.deltaTime * rabbit.rotateSpeed);
		
		//逐渐往目标移动
		float movingDistance = rabbit.movingSpeed * Time.deltaTime;
		
		//基于在地面上有希望停下来, 判断射线点不能是原来的兔子位置, 有重叠
		Vector3 curPos = rabbit.transform.position + moveDir * movingDistance;
		// The ray origin keeps its y of 100 from the constructor, so each frame casts down from
		// high above the next step; a miss leaves the rabbit in place for that frame.
		curPos.y = ray.origin.y;
		ray.origin = curPos;
		
		if(Physics.Raycast(ray, out hitInfo, Mathf.Infinity, 1 << LayerMask.NameToLayer("Ground"))) //射线碰到地面
		{
			//物理不准确，所以两点重叠的时候，需要用射线碰到的点直接计算出新的位置
			Vector3 result = hitInfo.point - rabbit.transform.position;
			result = result.normalized * movingDistance;
			rabbit.transform.position +=  result;
			
			Vector3 newMoveDir = GetMovingDir(rabbit);
			//已经越过目标点
			if(Vector3.Dot(moveDir, newMoveDir) <= 0f)
			{
				// Example: with the target 0.05 ahead and a step of 0.1, the new direction points
				// back, the dot product is -1 and the rabbit snaps onto the target's x and z.
				Vector3 newPos = targetPos;
				newPos.y = rabbit.transform.position.y;
				rabbit.transform.position = newPos;
				isOver = true;
			}
		}
	}

	private Vector3 GetMovingDir(FeedRabbitsRabbit rabbit)
	{
		Vector3 moveDir = targetPos;
		moveDir.y =rabbit.gameObject.transform.position.y;
		moveDir = (moveDir - rabbit.gameObject.transform.position).normalized;
		return moveDir;
	}

	public override void Out(FeedRabbitsRabbit rabbit)
	{
		rabbit.EnableDragging(true);
	}
}
