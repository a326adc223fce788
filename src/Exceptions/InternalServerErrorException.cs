/*
 * Error turns zero or negative codes into 500 and returns positive ones unchanged.
 */
namespace PeldaTec.WebApi.Exceptions
{
    public class InternalServerErrorException:Exception
    {
        public static short Error(short errorCode)
        {
            if (errorCode<=0)
                return Convert.ToInt16(500);
            else return errorCode;
        }
    }
}
