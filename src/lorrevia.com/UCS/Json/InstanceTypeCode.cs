/*
 * Whether a node holds one instance or several; the numbers 100 and 200 are the values carried in
 * JSON.
 */
namespace lorrevia.com.UCS.Json
{
    public enum InstanceTypeCode
    {
        Single = 100,
        Multi = 200,
    }
}
