/*
 * Copies app-wide progress (the all-movies flag plus one transfer object per pack) out of
 * AppContext and PackList when constructed, and writes it back when apply is called. Data flows
 * out in the constructor and back in apply, so an instance filled from elsewhere only changes app
 * state once apply runs.
 */
#region Using Statements
using System.Collections.Generic;
#endregion

namespace Melrelix.Data
{
    class SecureDataTO
    {
        public List<PackDataTO> packs;
        public bool haveAllMovies;

        public SecureDataTO()
        {
            AppData appData = Abstracts.AppContext.appData;
            haveAllMovies = appData.haveAllMovies;
            packs = new List<PackDataTO>();
            // Every pack currently in PackList gets one entry, in list order.
            foreach(var packData in PackList.packList)
            {
                packs.Add(new PackDataTO(packData));
            }
        }

        public void apply()
        {
            AppData appData = Abstracts.AppContext.appData;
            appData.haveAllMovies = haveAllMovies;
            foreach (var dataTO in packs)
            {
                PackData packData = PackList.getPackByNum(dataTO.packNum);
                // Entries whose pack number no longer matches a pack in PackList are skipped
                // instead of failing the whole apply.
                if (packData != null) {
                    dataTO.apply(packData);
                }
            }
        }
    }
}
