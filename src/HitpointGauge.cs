/// <summary>
/// Empty IParam implementation with no members of its own.
/// </summary>
public class HitpointGauge : IParam {

}
