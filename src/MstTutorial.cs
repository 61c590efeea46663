/*
 * Serializable tutorial master record marked as a setting but declaring no fields.
 */
using System;

[Serializable]
public class MstTutorial : ISetting
{
}
