/*
 * Base screen component whose overridable Init simply hides its GameObject.
 */
using UnityEngine;

public class AScreen : MonoBehaviour
{
    #region PUBLIC METHODS & Virtual

    public virtual void Init()
    {
        gameObject.SetActive(false);
    }

    #endregion
}
