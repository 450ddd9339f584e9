/*
 * One input channel's enabled flag, coupling and range, as SetChannel takes them.
 */
namespace jPicoFishfinder1._0
{
    public struct ChannelSettings
    {
        public bool enabled;
        public bool DCcoupled;
        public Imports.Range range;
    }
}
