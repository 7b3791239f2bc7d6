/*
 * Maps a FilterType value to a new filter instance; FillStyleManager.SetFilters calls it once for
 * each requested key.
 */
namespace BeldeMex.Drawing.Style.Filter
{
    public class FilterManager
    {
        public static Filter GetFilter(FilterType filterType)
        {
            // Stays null for any type without a case, and each call creates a fresh filter, so no
            // instance is shared.
            Filter rtn = null;
            switch (filterType)
            {
                case FilterType.Anticolor:
                    rtn = new AnticolorFilter();
                    break;
                case FilterType.Monochrome:
                    rtn = new MonochromeFilter();
                    break;
                case FilterType.Pulverizationn:
                    rtn = new PulverizationFilter();
                    break;
                case FilterType.Relievo:
                    rtn = new RelievoFilter();
                    break;
                case FilterType.Sawtooth:
                    rtn = new SawtoothFilter();
                    break;
                case FilterType.Smoothness:
                    rtn = new SmoothnessFilter();
                    break;
            }
            return rtn;
        }
    }
}
