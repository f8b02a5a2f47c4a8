using System;
using System.Collections.Generic;
using UnityEngine;

public class UIRotatePan : MonoBehaviour
{

	private int EndPoint;

	public UIButton btStar;

	void OnEnable()
	{
		Client.instance.response [elnovik.OperationCode.S2C.SlotMachineEnd].Event += RotatePan;
	}

	void OnDisable()
	{
		Client.instance.response [elnovik.OperationCode.S2C.SlotMachineEnd].Event -= RotatePan;
	}

	public void RotatePoint(int i)
	{
		if (i == EndPoint) {
			this.gameObject.animation.Stop ("PanRotateSelected");
			// Each slot is 30 degrees, so stop slot 3 snaps to 90 degrees about the Z axis.
			this.gameObject.transform.localRotation = Quaternion.AngleAxis ((30 * EndPoint), Vector3.forward);

			Dictionary<byte,object> request = new Dictionary<byte, object> ();
			Client.instance.SendRequest ((byte)elnovik.OperationCode.C2S.SlotMachineEnd, request);

			btStar.isEnabled = true;
		}
	}

	/// <summary>
	/// Handles the server's start reply. Parameter 0 is the slot where the wheel stops. Five full
	/// turns are queued before the final selection animation.
	/// </summary>
	public void RotatePan(Dictionary<byte,object>parameters)
	{
		EndPoint = Convert.ToInt32 (parameters [(byte)0]);
			for(int i=0;i<5;i++)
			{
				this.animation.PlayQueued ("PanRotate360");
			}
			
			this.animation.PlayQueued("PanRotateSelected");

	}
}
