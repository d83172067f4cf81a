/*
 * Contract declaring a single parameterless method, ExitApp, with no result.
 */
namespace PrideRia.Core.Interfaces
{
    public interface IRootUser
    {
        void ExitApp();
    }
}
