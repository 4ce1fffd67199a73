using System;


/// <summary>
/// determines what updateType the the tween should tick on
/// </summary>
public enum GoUpdateType
{
	Update,
	LateUpdate,
	FixedUpdate,
	TimeScaleIndependentUpdate
}

/// <summary>
/// determines the set of rules that the Tweens manager uses when adding new tweens with duplicate properties
/// </summary>
public enum GoDuplicatePropertyRuleType
{
	/// <summary>
	/// None applies no rule when a new tween animates a property already being tweened.
	/// </summary>
	None,
	RemoveRunningProperty,
	DontAddCurrentProperty
}

/// <summary>
/// current state of the tween
/// </summary>
public enum GoTweenState
{
	Running, // in case of looping tweens the state returns to Running after an Iteration completes
	Paused,
	Complete,
	Destroyed
}


public enum GoLogLevel
{
	None,
	Info,
	Warn,
	Error
}


/// <summary>
/// What should the tween animate?
/// </summary>
[Flags]
public enum GoShakeType
{
	/// <summary>
	/// Flag values are powers of two, so they combine: Position | Scale is 3.
	/// </summary>
	Position = 1,
	Scale = 2,
	Eulers = 4
}


public enum GoLookAtType
{
	None,
	NextPathNode,
	TargetTransform
}


public enum GoLoopType
{
	RestartFromBeginning,
	PingPong
}



public enum GoSplineType
{
	StraightLine,
	QuadraticBezier,
	CubicBezier,
	CatmullRom
}


public enum GoSmoothingType
{
	Lerp,
	Slerp
}
