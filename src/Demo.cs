/*
 * Runs a lane-switching car runner: Update turns mouse or touch swipes into a pending direction,
 * and FixedUpdate consumes it to move a lane index. Each fixed step then spins the wheels, drives
 * the car forward, eases the body toward its lane with a yaw, and places the camera behind and
 * above it. Road pieces the camera has passed are jumped ahead. curDirect is the only state passed
 * from Update to FixedUpdate, and only Left and Right change the lane. Awake disables the
 * component when no car is assigned.
 */
using UnityEngine;

public class Demo : MonoBehaviour
{
	public Transform playerCar;							//玩家的小车
	public Transform[] carWheels;						//小车轮子

	/// <summary>
	/// Picks the local axis the wheels spin about; any value not listed in the switch falls back to
	/// Down.
	/// </summary>
	public Global.Axis wheelAxis = Global.Axis.Down;	//滚动轴;

	public float roadLen 	= 130;						//道路长 (间距长)
	public Transform[] scenes;							//场景道路

	/// <summary>
	/// Awake clamps this to 0.1..0.9; it is the fraction of roadWidth from the target lane inside
	/// which the body turns back to straight.
	/// </summary>
	public float carTurnBackRate	= 0.5f;				//小车摆正速度比例
	public float carMoveXSpeed		= 5f;				//小车X轴移动速度
	public float carTurnYSpeed		= 5f;				//小车Y角度旋转速度
	public float carTurnY			= 30f;				//小车Y角度旋转

	public float roadWidth		= 5.5f;					//道路宽度
	

	private Transform camTrans;							//摄像头,主摄像头
	private Transform carBody;							//小车的车身主体
	
	public float camH		= 15f;						//摄像头跟踪器,高度
	public float camDis		= 20f;						//摄像头跟踪器,距离
	public Vector3 camDir	= new Vector3 (30, 0, 0);	//摄像头斜角
	

	public float moveSpeed = 100f;						//小车移动速度

	
	enum DirectInput
	{
		Null,
		Left,  //左
		Right, //右
		Up,    //上
		Down   //下
	}

	void Awake ()
	{
		if (playerCar==null) {
			enabled = false;
			return;
		}	

		/////////
		camTrans	= Camera.main.transform;
		// The body is the child named "Body"; if it is missing, FixedUpdate disables the
		// component.
		carBody		= playerCar.Find ("Body");
		activeInput = false;
		curDirect	= DirectInput.Null;
		
		//初始化
		if (carTurnBackRate<0.1f) {
			carTurnBackRate = 0.1f;
		} else if (carTurnBackRate>0.9f) {
			carTurnBackRate = 0.9f;
		}

		enabled = true;
	}

	void Update ()
	{

		//输入处理
		touchAngleInput ();
	}
	
	void FixedUpdate ()
	{
		if (playerCar==null || carBody==null) {
			enabled = false;
			return;
		}

		//输入处理
		if (curDirect==DirectInput.Left) {
			// roadIdx stays within -1..1, so a swipe toward an edge the car is already on is
			// dropped.
			if (roadIdx>-1) {
				roadIdx--;
			}
		} else if (curDirect==DirectInput.Right) {
			if (roadIdx<1) {
				roadIdx++;
			}
		}  

		// Clearing the input here makes each swipe move the car by one lane at most.
		curDirect	= DirectInput.Null; //处理过之后，置空输入状态


		float dt = Time.fixedDeltaTime;
		
		//
		//小车,轮子
		//
		Vector3 wheelV;
		switch (wheelAxis) {		
		case Global.Axis.Back:
			wheelV = Vector3.back * moveSpeed;
			break;
		case Global.Axis.Down:
			wheelV = Vector3.down * moveSpeed;
			break;
		case Global.Axis.Forward:
			wheelV = Vector3.forward * moveSpeed;
			break;
		case Global.Axis.Left:
			wheelV = Vector3.left * moveSpeed;
			break;
		case Global.Axis.Right:
			wheelV = Vector3.right * moveSpeed;
			break;
		case Global.Axis.Up:
			wheelV = Vector3.up * moveSpeed;
			break;
		default:
			wheelV = Vector3.down * moveSpeed;
			break;
		}

		int i;
		for (i = carWheels.Length - 1; i >= 0; i--) {		
			// The rotation is not scaled by dt, so each fixed step turns the wheels by moveSpeed
			// degrees.
			carWheels [i].Rotate (wheelV, Space.Self);
		}

		//
		//小车移动
		//
		playerCar.Translate (Vector3.forward * moveSpeed * dt); //Z轴位移


		//
		//车身左右移动
		
		Vector3 carV = carBody.localPosition;
		// The target x is roadWidth*roadIdx (5.5 * -1 = -5.5 for the left lane); with dt 0.02 and
		// speed 5 each step closes 10% of the gap.
		carV.x = Mathf.Lerp (carV.x, roadWidth * roadIdx, dt * carMoveXSpeed);
		carBody.localPosition = carV;


		//
		//车身摆正
		//右
		if (roadWidth * roadIdx > carV.x) {//应该在右边，且车身还在左边，车身右转
			// With width 5.5 and rate 0.5, the body yaws toward carTurnY until it is within 2.75
			// of the lane, then eases back to zero yaw.
			if (Mathf.Abs (carV.x - roadWidth * roadIdx) < (roadWidth * carTurnBackRate)) {
				carBody.rotation = Quaternion.Lerp (carBody.rotation, Quaternion.Euler (new Vector3 (0, 0, 0)), dt * carTurnYSpeed);
			} else {
				carBody.rotation = Quaternion.Lerp (carBody.rotation, Quaternion.Euler (new Vector3 (0, carTurnY, 0)), dt * carTurnYSpeed);
			}			
		} else if (roadWidth * roadIdx < carV.x) {//应该在左边，但车身还在右边，车身左转
			if (Mathf.Abs (carV.x - roadWidth * roadIdx) < (roadWidth * carTurnBackRate)) {
				carBody.rotation = Quaternion.Lerp (carBody.rotation, Quaternion.Euler (new Vector3 (0, 0, 0)), dt * carTurnYSpeed);
			} else {
				carBody.rotation = Quaternion.Lerp (carBody.rotation, Quaternion.Euler (new Vector3 (0, -carTurnY, 0)), dt * carTurnYSpeed);
			}
		}

		//
		//摄像头,

		//跟踪器
		Quaternion trackRotation = Quaternion.Lerp (camTrans.rotation, Quaternion.Euler (camDir), dt * 3f);
		//摄像头位置
		Vector3 camV	= carBody.position - trackRotation * Vector3.forward * camDis;
		camV.y	= Mathf.Lerp (camTrans.position.y, carBody.position.y + camH, dt * 8);
		
		camTrans.position	= camV;
		camTrans.rotation	= trackRotation;

		//
		//更新地图
		//
		for (i = scenes.Length - 1; i >= 0; i--) {Vector3 _V3=scenes[i].position;
			// Once the camera is 0.6 road lengths past a piece, it jumps forward by
			// count*(roadLen-0.5); with 3 pieces and 130 that is 388.5.
			if (camTrans.position.z > _V3.z + roadLen*0.6f) { //最后一段道路，在Z轴间隔
				_V3.z = _V3.z + scenes.Length*(roadLen-0.5f);
				scenes [i].position	= _V3;
			}
		}
	}

	
	/// <summary>
	/// Set in Update and consumed in FixedUpdate; a later swipe before the next fixed step
	/// overwrites an earlier one.
	/// </summary>
	DirectInput curDirect; //当前输入是受控制

	
	private Vector3 curTouchPos;					//当前输入控制点

	//触控处理;
	//以滑动过程中角度处理 [手机端]
	bool activeInput;
	/// <summary>
	/// A press arms activeInput, and classifying a swipe or releasing the button disarms it, so
	/// each press yields one direction at most.
	/// </summary>
	void touchAngleInput ()
	{
		if (!activeInput && Input.GetMouseButtonDown (0)) {
			activeInput = true;				
			curTouchPos = Input.mousePosition;		//左键按下
		}

		if (activeInput && Input.GetMouseButton (0)) {


			Vector3 screeenPos = Input.mousePosition;		

			//判断是不是直线
			if (screeenPos.x - curTouchPos.x > 7) { //向右滑动	
				float angle = CalculateAngle.getAngle (curTouchPos, screeenPos);
				if (angle < 45 && angle > -45) {
					curDirect	= DirectInput.Right;
					activeInput	= false;
				} else if (angle >= 45) {
					curDirect	= DirectInput.Up;
					activeInput	= false;
				} else if (angle <= -45) {
					curDirect	= DirectInput.Down;
					activeInput	= false;
				}	 
			} else if (screeenPos.x - curTouchPos.x < -7) { //向左滑动
				float angle = CalculateAngle.getAngle (curTouchPos, screeenPos);
				if (angle < 45 && angle > -45) {
					curDirect	= DirectInput.Left;
					activeInput	= false;
				} else if (angle >= 45) {
					curDirect	= DirectInput.Down;
					activeInput	= false;
				} else if (angle <= -45) {
					curDirect	= DirectInput.Up;
					activeInput	= false;
				}	 
			} else if (screeenPos.y - curTouchPos.y > 7) { //向上滑动
				float angle = CalculateAngle.getAngle (curTouchPos, screeenPos);
				//处理第三和第四象限
				if (screeenPos.x - curTouchPos.x > 0) {
					if (angle > 45 && angle <= 90) {
						curDirect	= DirectInput.Up;
						activeInput	= false;
					} else if (angle <= 45 && angle >= -45) {
						curDirect	= DirectInput.Right;
						activeInput	= false;
					}	 
				} else if (screeenPos.x - curTouchPos.x < 0) {
					angle = CalculateAngle.getAngle (curTouchPos, screeenPos);
					//处理第四和第二象限
					if (angle < -45 && angle >= -89) {
						curDirect	= DirectInput.Up;
						activeInput	= false;
					} else if (angle >= -45) {
						curDirect	= DirectInput.Left;
						activeInput	= false;
					}	 				
				}
			} else if (screeenPos.y - curTouchPos.y < -7) { //向下滑动
				float angle = CalculateAngle.getAngle (curTouchPos, screeenPos);
				if (screeenPos.x - curTouchPos.x > 0) {
					if (angle > -89 && angle < -45) {
						curDirect	= DirectInput.Down;
						activeInput	= false;
					} else if (angle >= -45) {
						curDirect	= DirectInput.Right;
						activeInput	= false;
					}	 
				} else if (screeenPos.x - curTouchPos.x < 0) {
					if (angle > 45 && angle < 89) {
						curDirect	= DirectInput.Down;
						activeInput	= false;
					} else if (angle <= 45) {
						curDirect	= DirectInput.Left;
						activeInput	= false;
					}
				}
			}
		} 

		// Releasing without a qualifying swipe ends the gesture with no direction.
		if (activeInput && Input.GetMouseButtonUp (0)) {
			activeInput = false;
		}
	}

	/// <summary>
	/// Starts at 0, the centre lane.
	/// </summary>
	int roadIdx; //道路索引 -1，0，1
	
}
