#pragma warning disable 1591
// Written by hand in the form that Xamarin.Android's build gives Resource.designer.cs (there is
// no aapt step here): the ids of the resources in Resources/.

namespace Charcount
{
    public partial class Resource
    {
        public partial class Id
        {
            public const int editText = 2131230720;
            public const int charl = 2131230721;
            public const int chars = 2131230722;
            public const int uniqcharl = 2131230723;
            public const int uniqchars = 2131230724;
            public const int wordsl = 2131230725;
            public const int words = 2131230726;
            public const int sentsl = 2131230727;
            public const int sents = 2131230728;
            public const int paral = 2131230729;
            public const int para = 2131230730;
            public const int pagel = 2131230731;
            public const int page = 2131230732;
            public const int char1 = 2131230733;
            public const int rezult1 = 2131230734;
            public const int char2 = 2131230735;
            public const int rezult2 = 2131230736;
            public const int char3 = 2131230737;
            public const int rezult3 = 2131230738;
            public const int Find1 = 2131230739;
            public const int buttondelete = 2131230740;
            public const int buttoncopy = 2131230741;
            public const int buttonpaste = 2131230742;
            public const int gridview = 2131230743;
        }

        public partial class Layout
        {
            public const int activity2_dark = 2131427328;
        }
    }
}
