/*
 * Adjusts a battle-end telop at awake: the "game_over" sprite is switched to the withdrawal
 * sprite, but only on an object named "Retire".
 */
using UnityEngine;

public class RetireTelopControl : UIControllBase
{
    //----- params -----
    
    //----- field -----
    
    //----- property -----
    
    protected override void awakeControll()
    {
        if (gameObject.name == "Retire")
        {
            // 撤退用
            // BattleParam.BattleResultType登場が速すぎてヴァージョン違いじゃ直らないので、文字変更だけ適当な所でしておく
            UISprite sp = getWidget<UISprite>("game_over");
            // Nothing changes if the "game_over" widget is not found.
            if (sp)
            {
                sp.spriteName = "clear_withdrawal"; //撤退
            }
        }
    }

    protected override void startControll()
    {

    }

    protected override void updateControll()
    {

    }

    protected override void destroyControll()
    {
        
    }   
    
}
