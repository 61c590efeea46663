/*
 * Sets the four bool parameters named in types on a child Animator so that only the named one is
 * true. It is driven only from inspector context-menu entries, so nothing runs by itself at
 * startup or on enable.
 */
using UnityEngine;

public class BRINENEX_Animator_Debug : MonoBehaviour 
{
	public enum types
	{
        IN,
        OUT,
        VIEW,
        STOP,
	}

    public void setBool(string name)
    {
        var list = System.Enum.GetNames(typeof(types));
        foreach (var targetName in list)
        {
            anim.SetBool(targetName, (name == targetName));
            if (name == targetName)
            {
                Debug.Log("SET ...{0}", name);
            }
        }
    }

    private Animator anim
    {
        get
        {
            return gameObject.GetComponentInChildren<Animator>();
        }
    }

    /// <summary>
    /// Free text for the first menu entry; any string not in types sets all four bools to false.
    /// </summary>
    public string ParameterName = "IN";

    [ContextMenu("1.FREE INPUT PARAMETER")]
    private void playParameterName()
    {
        setBool(ParameterName);
    }

    [ContextMenu("2.IN")]
    private void playIN()
    {
        setBool("IN");
    }

    [ContextMenu("3.OUT")]
    private void playOUT()
    {
        setBool("OUT");
    }

    [ContextMenu("4.VIEW")]
    private void playVIEW()
    {
        setBool("VIEW");
    }

    [ContextMenu("5.STOP")]
    private void playSTOP()
    {
        setBool("STOP");
    }


    [ContextMenu("6.CHECK STATE")]
    private void getStateInstance()
    {
        AnimatorStateInfo info = anim.GetCurrentAnimatorStateInfo(0);
        Debug.Log("state :{0}", info.nameHash);
    }
}
