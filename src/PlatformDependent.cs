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
		#endif
		#if UNITY_STANDALONE || UNITY_WEBGL
			gameObject.SetActive(pc);
		#endif
		#if UNITY_ANDROID
			gameObject.SetActive(android);
		#endif 
		#if UNITY_IOS
			gameObject.SetActive(ios);
		#endif
	}
}
