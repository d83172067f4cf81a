namespace PrideRia.Core.Helpers
{
    public interface ISafeArea
    {
        //check if device is iPhone X. Needed to compensate for iPhone X specific needs
        bool IsIphoneX();
    }
}
