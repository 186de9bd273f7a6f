namespace SydaTia.Game
{
    /// <summary>
    /// The timed double value boost (120 s): BoostCriticMgr with its own keys and events.
    /// </summary>
    public class BoostValueMgr : BoostCriticMgr
    {
        public BoostValueMgr() : base(120, "BoostValueStartTimeKey", "BoostValueMaxTimeKey",
            EventID.OnBoostValueStart, EventID.OnBoostValueEnd)
        {
        }
    }
}
