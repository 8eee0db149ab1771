/*
 * Declares the result contract: any result must be able to report the Status of the call that
 * produced it.
 */
namespace Com.Google.Android.Gms.Common.Api
{
    public interface Result
    {
        Status getStatus();
    }
}
