/*
 * Attribute holding a use flag, an enable flag and an item name, fixed by the constructor and
 * read-only; it can be applied repeatedly to classes, properties or fields and is not inherited.
 */
using System;

[AttributeUsage( AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field, AllowMultiple=true, Inherited=false)]
public class ToolDataAttribute : Attribute
{
    private bool m_bUse;
    private bool m_bEnable;
    private string m_strItemName;

    public ToolDataAttribute( bool bUse, bool bEnable, string strItemName )
    {
        m_bUse = bUse;
        m_bEnable = bEnable;
        m_strItemName = strItemName;
    }

    public bool Use { get { return m_bUse; } }
    public bool Enable { get { return m_bEnable; } }
    public string ItemName { get { return m_strItemName; } }
}
