/*
 * Helper that turns a response status into a success or failure flag.
 */
namespace GooglePlayGames.BasicApi
{
    public class CommonTypesUtil
    {
        public static bool StatusIsSuccess(ResponseStatus status)
        {
            // Success means the status's underlying value is greater than zero; zero and negative
            // values count as failure.
            return status > 0;
        }
    }
}
