using UnityEngine;

public class PlatformDependent : MonoBehaviour
{
	public bool editor = false;
	public bool pc = false;
	public bool android = false;
	public bool ios = false;

	void OnEnable()
	{
		#if UNITY_EDITOR
			gameObject.SetActive(editor);
		#elif UNITY_STANDALONE || UNITY_WEBGL
			gameObject.SetActive(pc);
		#elif UNITY_ANDROID
			gameObject.SetActive(android);
		#elif UNITY_IOS
			gameObject.SetActive(ios);
		#endif
	}
}
