/*
 * Empty JsonData subtype, used as PvpSetHonorIdListGetter's first type argument.
 */
using UnityEngine;
using LitJson;





public class JsonData_SetPvpHonorIdList : JsonData{

}
