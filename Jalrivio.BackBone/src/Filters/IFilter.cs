/*
 * Declares a filter that maps a name-value collection to another one and reports its schema.
 */
using System.Collections.Specialized;

namespace Jalrivio.BackBone.Filters
{
    public interface IFilter
    {
        NameValueCollection Filter(NameValueCollection input);
        NameValueCollection GetSchema();
    }
}
