/*
 * Public fields carry a symbol, an update id and two decimal-keyed int dictionaries, each created
 * empty per instance.
 */
using System.Collections.Generic;

namespace CydaBex.Entity
{
    public class EntityPrice
    {
       public long last_updateId;
       public string symbol;
       public System.Collections.Generic.Dictionary<decimal,int> DicAsks = new System.Collections.Generic.Dictionary<decimal,int>();
       public System.Collections.Generic.Dictionary<decimal,int> Dicbids = new System.Collections.Generic.Dictionary<decimal,int>();
    }
}
