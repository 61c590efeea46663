/// <summary>A hit slow: delay before it starts, its length, and the time rate while it lasts.</summary>
public class HitSlowData
{
	public float Delay;
	public float Frame;
	public float Rate;

	public HitSlowData(float delay, float frame, float rate)
	{
		Delay = delay;
		Frame = frame;
		Rate = rate;
	}
}
