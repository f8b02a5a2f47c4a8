using UnityEngine;
using elnovik;

public class UIWatchPanel : MonoBehaviour {
	public enum ActiveProperty : byte {
		UnActive	=0,
		Active		=1,
	}

	public enum CompareProperty : byte {
		Greater		=0,
		GreaterEq	=1,
		Equal		=2,
		Less		=3,
		LessEq		=4,
	}

	public CompareProperty cmp1;
	public WatchMode watchMode1;
	public GameObject Obj1;
	public ActiveProperty ObjState1;
	public GameObject mutextObj1;

	void Start () {
	}

	void Update () {
		// When the comparison fails, nothing is changed and the objects keep their last state.
		// Otherwise Obj1 takes ObjState1 and mutextObj1 takes the opposite.
		if (Compare(cmp1, (int)Client.instance.watchMode, (int)watchMode1) && Obj1 != null) {
			NGUITools.SetActive(Obj1.gameObject, ObjState1 != ActiveProperty.UnActive);
			if (mutextObj1 != null)
				NGUITools.SetActive(mutextObj1.gameObject, ObjState1 == ActiveProperty.UnActive);
		}
	}

	/// <summary>
	/// Any other comparison value yields false.
	/// </summary>
	bool Compare(CompareProperty cp, int a, int b){
		switch (cp) {
		case CompareProperty.Greater:
			return a > b;
		case CompareProperty.GreaterEq:
			return a >= b;
		case CompareProperty.Equal:
			return a == b;
		case CompareProperty.Less:
			return a < b;
		case CompareProperty.LessEq:
			return a <= b;
		default:
			return false;
		}
	}
}
