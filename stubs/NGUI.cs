// A stand-in for NGUI's widgets: only the members that the scripts use.
using UnityEngine;

public class UILabel : MonoBehaviour {
	public string text;
}

public class UITexture : MonoBehaviour {
}

public class TweenScale : MonoBehaviour {
}
