/*
 * Drives a child Animator through four bool parameters named after the types enum, so that only
 * one of them is true at a time. The state chosen in AwakeType is applied on Start and again on
 * every OnEnable. Inspector context-menu entries call the same setBool path. Each public setter
 * first calls LPDNGUI.UIPanelStatic with false on this object, then returns without touching the
 * Animator when none is found.
 */
using UnityEngine;

public class BRINENEX_Animator_Controll : MonoBehaviour
{
    [SerializeField]
    public types AwakeType;

	public enum types
	{
        IN,
        OUT,
        VIEW,
        STOP,
	}

    /// <summary>
    /// Looked up on every access, so an Animator added or removed under this object is picked up,
    /// at the cost of a search each time.
    /// </summary>
    private Animator anim
    {
        get { return gameObject.GetComponentInChildren<Animator>(); }
    }

    public string ParameterName = "IN";

    void Start()
    {
        setBool(AwakeType);
    }

    void OnEnable()
    {
        setBool(AwakeType);
    }

    public void setBool(types t)
    {
        setBool(t.ToString());
    }
    public void setBool(string name)
    {
        LPDNGUI.UIPanelStatic(gameObject, false);
        if (anim == null)
            return;
        // Every enum name is written, not just the chosen one: setBool("OUT") sets IN, VIEW and
        // STOP to false and OUT to true. A name outside the enum sets all four to false.
        var list = System.Enum.GetNames(typeof(types));
        foreach (var targetName in list)
        {
            anim.SetBool(targetName,(name==targetName));
            if (name == targetName)
            {
                Debug.Log("           ...Animator.Set @{0} : {1}", gameObject.name, name);
            }
        }
    }

    public void SetInteger(int id, int val)
    {
        LPDNGUI.UIPanelStatic(gameObject, false);
        if (anim == null)
            return;
        anim.SetInteger(id, val);
    }

    public void SetFloat(int id, int val)
    {
        LPDNGUI.UIPanelStatic(gameObject, false);
        if (anim == null)
            return;
        anim.SetFloat(id, val);
    }
    
    [ContextMenu("1.FREE INPUT PARAMETER")]
    void playParameterName()
    {
        setBool(ParameterName);
    }
    
    [ContextMenu("2.IN")]
    void playIN()
    {
        setBool(types.IN);
    }
    
    [ContextMenu("3.OUT")]
    void playOUT()
    {
        setBool(types.OUT);
    }

    [ContextMenu("4.VIEW")]
    void playVIEW()
    {
        setBool(types.VIEW);
    }

    [ContextMenu("5.STOP")]
    void playSTOP()
    {
        setBool(types.STOP);
    }

    
    [ContextMenu("6.CHECK STATE")]
    void getStateInstance()
    {
        AnimatorStateInfo info = anim.GetCurrentAnimatorStateInfo(0);
        Debug.Log("state :{0}",info.nameHash);
    }
}
