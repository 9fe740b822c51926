// Stands in for Unity Ads' UnityEngine.Advertisements.ShowOptions: where the result of a shown ad is reported.
using System;

namespace UnityEngine.Advertisements
{
    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }
}
