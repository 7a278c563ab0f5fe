// Part of the stand-in of the host's API: how client graphics can be selected (flags, combined with |).
namespace Inventor
{
    public enum GraphicsSelectabilityEnum
    {
        kProxyOnlySelect = 1,
        kPreselectOnly = 2,
        kDefineBestSelectCandidate = 4,
        kNoPartsSelect = 8,
    }
}
