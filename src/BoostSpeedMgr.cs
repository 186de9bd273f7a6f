namespace SydaTia.Game
{
    /// <summary>
    /// The timed knife speed boost (60 s): BoostCriticMgr with its own keys and events.
    /// </summary>
    public class BoostSpeedMgr : BoostCriticMgr
    {
        public BoostSpeedMgr() : base(60, "BoostSpeedStartTimeKey", "BoostSpeedMaxTimeKey",
            EventID.OnBoostSpeedStart, EventID.OnBoostSpeedEnd)
        {
        }
    }
}
