/*
 * A named list type for LASToDrillholeRecord items, with no added behaviour.
 */
using System.Collections.Generic;

namespace LASManager.Models.Import
{
    public class LASToDrillholeRecordCollection : List<LASToDrillholeRecord>
    {
       public LASToDrillholeRecordCollection() {}
    }
}
