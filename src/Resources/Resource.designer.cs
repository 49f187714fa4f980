// Hand-written in place of the designer file that the Android build generates from the
// resource files. It holds only the names that the code uses; each id lies in the usual range
// of its type and differs from every bare resource number in the code.
namespace App.Calendar
{
    public partial class Resource
    {
        public partial class Color
        {
            public const int altColorBlack = 2131100160;
            public const int biright = 2131100161;
            public const int black = 2131100162;
            public const int Content_ExText = 2131100163;
            public const int dark_dull_gray = 2131100164;
            public const int dark_light_gray = 2131100165;
            public const int dark_sharp_yellow_orange = 2131100166;
            public const int dark_vivid_blue_green = 2131100167;
            public const int dark_vivid_cyan = 2131100168;
            public const int dark_vivid_green = 2131100169;
            public const int dark_vivid_green_cyan = 2131100170;
            public const int dark_vivid_orange = 2131100171;
            public const int dark_vivid_red = 2131100172;
            public const int dark_vivid_yellow_green = 2131100173;
            public const int embossDown = 2131100174;
            public const int gray = 2131100175;
            public const int mdcolor_1 = 2131100176;
            public const int mdcolor_10 = 2131100177;
            public const int mdcolor_11 = 2131100178;
            public const int mdcolor_12 = 2131100179;
            public const int mdcolor_13 = 2131100180;
            public const int mdcolor_14 = 2131100181;
            public const int mdcolor_15 = 2131100182;
            public const int mdcolor_16 = 2131100183;
            public const int mdcolor_17 = 2131100184;
            public const int mdcolor_18 = 2131100185;
            public const int mdcolor_19 = 2131100186;
            public const int mdcolor_2 = 2131100187;
            public const int mdcolor_20 = 2131100188;
            public const int mdcolor_21 = 2131100189;
            public const int mdcolor_22 = 2131100190;
            public const int mdcolor_23 = 2131100191;
            public const int mdcolor_24 = 2131100192;
            public const int mdcolor_25 = 2131100193;
            public const int mdcolor_26 = 2131100194;
            public const int mdcolor_27 = 2131100195;
            public const int mdcolor_28 = 2131100196;
            public const int mdcolor_29 = 2131100197;
            public const int mdcolor_3 = 2131100198;
            public const int mdcolor_30 = 2131100199;
            public const int mdcolor_31 = 2131100200;
            public const int mdcolor_32 = 2131100201;
            public const int mdcolor_4 = 2131100202;
            public const int mdcolor_5 = 2131100203;
            public const int mdcolor_6 = 2131100204;
            public const int mdcolor_7 = 2131100205;
            public const int mdcolor_8 = 2131100206;
            public const int mdcolor_9 = 2131100207;
            public const int mdcolord_1 = 2131100208;
            public const int mdcolord_10 = 2131100209;
            public const int mdcolord_11 = 2131100210;
            public const int mdcolord_12 = 2131100211;
            public const int mdcolord_13 = 2131100212;
            public const int mdcolord_14 = 2131100213;
            public const int mdcolord_15 = 2131100214;
            public const int mdcolord_16 = 2131100215;
            public const int mdcolord_17 = 2131100216;
            public const int mdcolord_18 = 2131100217;
            public const int mdcolord_19 = 2131100218;
            public const int mdcolord_2 = 2131100219;
            public const int mdcolord_20 = 2131100220;
            public const int mdcolord_21 = 2131100221;
            public const int mdcolord_22 = 2131100222;
            public const int mdcolord_23 = 2131100223;
            public const int mdcolord_24 = 2131100224;
            public const int mdcolord_25 = 2131100225;
            public const int mdcolord_26 = 2131100226;
            public const int mdcolord_27 = 2131100227;
            public const int mdcolord_28 = 2131100228;
            public const int mdcolord_29 = 2131100229;
            public const int mdcolord_3 = 2131100230;
            public const int mdcolord_30 = 2131100231;
            public const int mdcolord_31 = 2131100232;
            public const int mdcolord_32 = 2131100233;
            public const int mdcolord_4 = 2131100234;
            public const int mdcolord_5 = 2131100235;
            public const int mdcolord_6 = 2131100236;
            public const int mdcolord_7 = 2131100237;
            public const int mdcolord_8 = 2131100238;
            public const int mdcolord_9 = 2131100239;
            public const int primary = 2131100240;
            public const int PrimaryText = 2131100241;
            public const int rippleHighlight = 2131100242;
            public const int unchecked_border = 2131100243;
        }

        public partial class Drawable
        {
            public const int divider = 2131231232;
            public const int divider_layout = 2131231233;
            public const int tml = 2131231234;
        }

        public partial class Id
        {
            public const int ActionAbout = 2131362816;
            public const int ActionCalendars = 2131362817;
            public const int ActionGoToday = 2131362818;
            public const int ActionImportMyEvents = 2131362819;
            public const int ActionPickCalendar = 2131362820;
            public const int ActionSettings = 2131362821;
            public const int AdView = 2131362822;
            public const int buttonPickFont = 2131362823;
            public const int CalendarControlContainer = 2131362824;
            public const int CalendarHeader = 2131362825;
            public const int catColor = 2131362826;
            public const int check = 2131362827;
            public const int deleteImg = 2131362828;
            public const int dragImg = 2131362829;
            public const int frameFontStyle = 2131362830;
            public const int frameLeftScroll = 2131362831;
            public const int framePickFont = 2131362832;
            public const int frameTheme = 2131362833;
            public const int image_add = 2131362834;
            public const int ImageScrollNext = 2131362835;
            public const int ImageScrollPrevious = 2131362836;
            public const int item_add = 2131362837;
            public const int item_delete = 2131362838;
            public const int item_edit = 2131362839;
            public const int item_setColor = 2131362840;
            public const int List = 2131362841;
            public const int menu_delete = 2131362842;
            public const int menu_edit = 2131362843;
            public const int messageTextView = 2131362844;
            public const int Pager = 2131362845;
            public const int recyclerView = 2131362846;
            public const int rvHoliday = 2131362847;
            public const int TabLayout = 2131362848;
            public const int Text = 2131362849;
            public const int textFontName = 2131362850;
            public const int textTheme = 2131362851;
            public const int title = 2131362852;
            public const int toggle_wrapper = 2131362853;
            public const int toolbar = 2131362854;
            public const int Toolbar = 2131362855;
            public const int ToolbarAnchor = 2131362856;
            public const int tvGithub = 2131362857;
            public const int tvLicence = 2131362858;
            public const int tvVersion = 2131362859;
            public const int weather = 2131362860;
        }

        public partial class Layout
        {
            public const int Activity_About = 2131493376;
            public const int ActivityCalendarSetting = 2131493377;
            public const int catitem = 2131493378;
            public const int dialog_select_calendar = 2131493379;
            public const int DialogFragmentTextView = 2131493380;
            public const int DialogPagerDialogFragment = 2131493381;
            public const int FragmentColorList = 2131493382;
            public const int Holiday = 2131493383;
            public const int item_history_list = 2131493384;
            public const int ScrollCalendar = 2131493385;
            public const int settings = 2131493386;
            public const int yk_check_item = 2131493387;
        }

        public partial class Menu
        {
            public const int Calendar = 2131624192;
            public const int menu_add = 2131624193;
            public const int menu_setting = 2131624194;
            public const int popup_menu_select_calendar = 2131624195;
        }

        public partial class String
        {
            public const int action_setting = 2131755520;
            public const int BackupProgressShort = 2131755521;
            public const int calllistTimeAlarm = 2131755522;
            public const int calllistTimeCall = 2131755523;
            public const int calllistTimeStart = 2131755524;
            public const int Cancel = 2131755525;
            public const int close = 2131755526;
            public const int FadeFull = 2131755527;
            public const int FadeNone = 2131755528;
            public const int font_style_bold = 2131755529;
            public const int font_style_normal = 2131755530;
            public const int hint_event = 2131755531;
            public const int holidays_list = 2131755532;
            public const int ImportChooserTitle = 2131755533;
            public const int ImportDate = 2131755534;
            public const int ImportMessage = 2131755535;
            public const int ImportMessageHasEvents = 2131755536;
            public const int ImportNotFound = 2131755537;
            public const int ImportParseErrorMessage = 2131755538;
            public const int ImportSuccessful = 2131755539;
            public const int label_select_font_style = 2131755540;
            public const int label_settings = 2131755541;
            public const int label_theme_select = 2131755542;
            public const int message_deleteCalendar = 2131755543;
            public const int message_export_fail = 2131755544;
            public const int message_exporting = 2131755545;
            public const int message_importing = 2131755546;
            public const int name_help_about = 2131755547;
            public const int OK = 2131755548;
            public const int system_font_manager = 2131755549;
            public const int system_share = 2131755550;
            public const int theme_accent = 2131755551;
            public const int theme_blue = 2131755552;
            public const int theme_brightness = 2131755553;
            public const int theme_dark = 2131755554;
            public const int ThemeBlue = 2131755555;
            public const int ThemeGreen = 2131755556;
            public const int ThemeRed = 2131755557;
            public const int ThemeYellow = 2131755558;
            public const int toast_import_complete = 2131755559;
            public const int toast_import_fail = 2131755560;
            public const int toast_invalid_font_file = 2131755561;
            public const int window_title_add_calendar = 2131755562;
            public const int window_title_edit_calendar = 2131755563;
        }
    }
}
