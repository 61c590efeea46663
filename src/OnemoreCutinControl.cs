/*
 * A SystemBase singleton component whose Awake and SetUp methods have empty bodies.
 */
using UnityEngine;

public class OnemoreCutinControl : SystemBase<OnemoreCutinControl>
{



    private void Awake()
    {
    }

    public void SetUp()
    {

    }
}
