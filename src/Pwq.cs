/*
 * Bundles every argument of Imports.SetPulseWidthQualifier except the handle, so a qualifier can
 * be stored and passed as one object. nConditions is kept apart from conditions and gives the
 * count the driver reads, so the two must agree.
 */
namespace jPicoFishfinder1._0
{
    /// <summary>
    /// The pulse width qualifier that SetTrigger hands to Imports.SetPulseWidthQualifier.
    /// </summary>
    public class Pwq
    {
        public Imports.PwqConditions[] conditions;
        public short nConditions;
        public Imports.ThresholdDirection direction;
        public uint lower;
        public uint upper;
        public Imports.PulseWidthType type;

        public Pwq(Imports.PwqConditions[] conditions, short nConditions, Imports.ThresholdDirection direction,
            uint lower, uint upper, Imports.PulseWidthType type)
        {
            this.conditions = conditions;
            this.nConditions = nConditions;
            this.direction = direction;
            this.lower = lower;
            this.upper = upper;
            this.type = type;
        }
    }
}
