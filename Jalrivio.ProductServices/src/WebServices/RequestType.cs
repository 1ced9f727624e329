/*
 * Names the request kinds, numbered 0 to 2, with Update first.
 */
namespace Jalrivio.ProductServices.WebServices
{
    internal enum RequestType : int
    {
        Update = 0,
        ErrorReport,
        Feedback
    }
}
