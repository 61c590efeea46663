/*
 * Plain record of settable properties for one element: sequence and style names, combat stats,
 * collider capsule sizes, effect names, camera follow and projection values, and dialog names.
 * hitpoint and st_damage_rateing start at 1; every other property starts at its type's default
 * until assigned.
 */
using System.Xml.Serialization;

public class UriElement : UriElementBase
{
    /// <summary>
    /// The base constructor runs first, so these two assignments override anything it sets.
    /// </summary>
    public UriElement()
        : base()
    {
        this.hitpoint = 1;
        this.st_damage_rateing = 1;
    }

    public bool Dont_Animator_Controll
    {
        get;
        set;
    }

    public bool Dont_Attach_AspectUtility
    {
        get;
        set;
    }
    
    /// <summary>
    /// seq, seq_time and seq_value are independent properties; nothing here links or validates
    /// them.
    /// </summary>
    public string seq
    {
        get;
        set;
    }
    
    public float seq_time
    {
        get;
        set;
    }
    
    public string seq_value
    {
        get;
        set;
    }
    
    public string icon
    {
        get;
        set;
    }
    
    public string attackstyle
    {
        get;
        set;
    }

    public string skillstyle
    {
        get;
        set;
    }
    
    public string style
    {
        get;
        set;
    }
    
    public string enemytype
    {
        get;
        set;
    }
    
    public string attacktype
    {
        get;
        set;
    }
    /// <summary>
    /// Capsule values are stored as given; capsule_center is a single float, not a vector.
    /// </summary>
    public float capsule_radius
    {
        get;
        set;
    }
    
    public float capsule_height
    {
        get;
        set;
    }
    
    public float capsule_center
    {
        get;
        set;
    }
    
    public int hitpoint
    {
        get;
        set;
    }

    public float damage_waittime
    {
        get;
        set;
    }

    public float death_waittime
    {
        get;
        set;
    }

    public float attack_reload
    {
        get;
        set;
    }


    /// <summary>
    /// Effect names are strings, with two flags alongside them for the effect's target.
    /// </summary>
    public string fx_attack
    {
        get;
        set;
    }

    public string fx_death
    {
        get;
        set;
    }

    public string fx_attack_type
    {
        get;
        set;
    }

    public bool fx_totarget
    {
        get;
        set;
    }

    public bool fx_ontarget
    {
        get;
        set;
    }

    /// <summary>
    /// Stats are integers with no range checks.
    /// </summary>
    public int st_damage_rateing
    {
        get;
        set;
    }

    public int st_offence
    {
        get;
        set;
    }

    public int st_defence
    {
        get;
        set;
    }

    public int st_attribute
    {
        get;
        set;
    }

    public int st_critical
    {
        get;
        set;
    }

    /// <summary>
    /// orthographic is an int, not a bool.
    /// </summary>
    public int orthographic
    {
        get;
        set;
    }

    public float side
    {
        get;
        set;
    }

    public float distance
    {
        get;
        set;
    }

    public float height
    {
        get;
        set;
    }

    public float positionDamping
    {
        get;
        set;
    }

    public float rotationDamping
    {
        get;
        set;
    }

    public float diffSpeed
    {
        get;
        set;
    }

    public float nearClipPlane
    {
        get;
        set;
    }

    public float farClipPlane
    {
        get;
        set;
    }

    /// <summary>
    /// Field-of-view sizes are ints while the matching orthographic sizes are floats.
    /// </summary>
    public int fieldOfView_s
    {
        get;
        set;
    }

    public int fieldOfView_m
    {
        get;
        set;
    }

    public int fieldOfView_l
    {
        get;
        set;
    }

    public float orthographicSize_s
    {
        get;
        set;
    }

    public float orthographicSize_m
    {
        get;
        set;
    }

    public float orthographicSize_l
    {
        get;
        set;
    }

    public string viewportname
    {
        get;
        set;
    }

    public string sortDialogName
    {
        get;
        set;
    }

    public string filterDialogName
    {
        get;
        set;
    }

}
