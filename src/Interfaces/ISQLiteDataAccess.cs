/*
 * Declares no members, so implementing it requires nothing at all.
 */
namespace PrideRia.Core.Interfaces
{
    public interface ISQLiteDataAccess
    {
    }
}
