/*
 * Pairs the getter base with the equipment JSON type and TrnEquip records.
 */
using LitJson;

public class TrnEquipGetter : ISettingGetter<JsonData_TrnEquip,TrnEquip>
{
}
