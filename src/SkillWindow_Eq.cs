// The team select names the equipment skill window SkillWindow_Eq; it is the one class SkillWindow_Eq_Que
// (same eSkillType, setSkillParam and setActive).
global using SkillWindow_Eq = SkillWindow_Eq_Que;
