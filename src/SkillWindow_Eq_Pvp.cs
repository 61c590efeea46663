// The PvP screens name the equipment skill window SkillWindow_Eq_Pvp; it is the one class SkillWindow_Eq_Que
// (same eSkillType, setSkillParam, setActive and SetView).
global using SkillWindow_Eq_Pvp = SkillWindow_Eq_Que;
