#pragma warning disable 1591

namespace BelroDex {

	/// <summary>
	/// Auto-generated resource information class - DO NOT EDIT
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public class Resource {
		static Resource() {
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
		
		public static void UpdateIdValues() {
		}
		
		public Resource() {
		}
		
		public class Animation {
			
			public const int fadein = 2131755008;
			
			public const int fadein_reverse = 2131755009;
			
			public const int fadeout = 2131755010;
			
			public const int fadeout_reverse = 2131755011;
			
			public const int flipper_ltor_in = 2131755012;
			
			public const int flipper_ltor_out = 2131755013;
			
			public const int flipper_rtol_in = 2131755014;
			
			public const int flipper_rtol_out = 2131755015;
			
			public const int slide_in_left = 2131755016;
			
			public const int slide_in_right = 2131755017;
			
			public const int slide_left = 2131755018;
			
			public const int slide_out_left = 2131755019;
			
			public const int slide_out_right = 2131755020;
			
			public const int slide_previous_in = 2131755021;
			
			public const int slide_previous_out = 2131755022;
			
			public const int slide_right = 2131755023;
			
			static Animation() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Animation() {
			}
		}
		
		public class Animator {
			
			public const int Left_In = 2130968576;
			
			public const int Left_Out = 2130968577;
			
			public const int Right_In = 2130968578;
			
			public const int Right_Out = 2130968579;
			
			static Animator() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Animator() {
			}
		}
		
		public class Attribute {
			
			public const int adSize = 2130771968;
			
			public const int adSizes = 2130771969;
			
			public const int adUnitId = 2130771970;
			
			public const int font = 2130771978;
			
			public const int fontProviderAuthority = 2130771971;
			
			public const int fontProviderCerts = 2130771974;
			
			public const int fontProviderFetchStrategy = 2130771975;
			
			public const int fontProviderFetchTimeout = 2130771976;
			
			public const int fontProviderPackage = 2130771972;
			
			public const int fontProviderQuery = 2130771973;
			
			public const int fontStyle = 2130771977;
			
			public const int fontWeight = 2130771979;
			
			static Attribute() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Attribute() {
			}
		}
		
		public class Boolean {
			
			public const int abc_action_bar_embed_tabs = 2131296256;
			
			static Boolean() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Boolean() {
			}
		}
		
		public class Color {
			
			public const int notification_action_color_filter = 2131230723;
			
			public const int notification_icon_bg_color = 2131230724;
			
			public const int notification_material_background_media_default_color = 2131230720;
			
			public const int primary_text_default_material_dark = 2131230721;
			
			public const int ripple_material_light = 2131230725;
			
			public const int secondary_text_default_material_dark = 2131230722;
			
			public const int secondary_text_default_material_light = 2131230726;
			
			static Color() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Color() {
			}
		}
		
		public class Dimension {
			
			public const int compat_button_inset_horizontal_material = 2131361796;
			
			public const int compat_button_inset_vertical_material = 2131361797;
			
			public const int compat_button_padding_horizontal_material = 2131361798;
			
			public const int compat_button_padding_vertical_material = 2131361799;
			
			public const int compat_control_corner_material = 2131361800;
			
			public const int notification_action_icon_size = 2131361801;
			
			public const int notification_action_text_size = 2131361802;
			
			public const int notification_big_circle_margin = 2131361803;
			
			public const int notification_content_margin_start = 2131361793;
			
			public const int notification_large_icon_height = 2131361804;
			
			public const int notification_large_icon_width = 2131361805;
			
			public const int notification_main_column_padding_top = 2131361794;
			
			public const int notification_media_narrow_margin = 2131361795;
			
			public const int notification_right_icon_size = 2131361806;
			
			public const int notification_right_side_padding_top = 2131361792;
			
			public const int notification_small_icon_background_padding = 2131361807;
			
			public const int notification_small_icon_size_as_large = 2131361808;
			
			public const int notification_subtext_size = 2131361809;
			
			public const int notification_top_pad = 2131361810;
			
			public const int notification_top_pad_large_text = 2131361811;
			
			static Dimension() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Dimension() {
			}
		}
		
		public class Drawable {
			
			public const int AD_BIOSECURITY = 2130837504;
			
			public const int AD_CONSULT = 2130837505;
			
			public const int AD_DIAGNOSIS = 2130837506;
			
			public const int AD_HOME = 2130837507;
			
			public const int AD_ICON_IMAGES = 2130837508;
			
			public const int AD_ICON_PREVENTION = 2130837509;
			
			public const int AD_ICON_SYMPTOMS = 2130837510;
			
			public const int AD_ICON_TREATMENT = 2130837511;
			
			public const int AD_SEARCH = 2130837512;
			
			public const int AD_SYMPTOM = 2130837513;
			
			public const int ADD_PHOTO_CAMERA = 2130837514;
			
			public const int ADD_PHOTO_GALLERY = 2130837515;
			
			public const int ALERT_BORDER = 2130837516;
			
			public const int ATTENTION = 2130837517;
			
			public const int ATTENTION2 = 2130837518;
			
			public const int BACK_ARROW = 2130837519;
			
			public const int BACK_ARROW_2 = 2130837520;
			
			public const int CANCEL = 2130837521;
			
			public const int CANCEL2 = 2130837522;
			
			public const int CARD_BORDER = 2130837523;
			
			public const int CONSULT_HELP = 2130837524;
			
			public const int DOT = 2130837525;
			
			public const int FULLSCREEN = 2130837526;
			
			public const int HORIZONTAL_OPTIONS = 2130837527;
			
			public const int ICON_HELP3 = 2130837528;
			
			public const int ICON_INFO3 = 2130837529;
			
			public const int ICON_OPTIONS = 2130837530;
			
			public const int ICON_OPTIONS2 = 2130837531;
			
			public const int ICON_OPTIONS3 = 2130837532;
			
			public const int LOGO = 2130837533;
			
			public const int LOGO_FLAT = 2130837534;
			
			public const int MEDIC = 2130837535;
			
			public const int MENU_ICON = 2130837536;
			
			public const int NEXT = 2130837537;
			
			public const int notification_action_background = 2130837538;
			
			public const int notification_bg = 2130837539;
			
			public const int notification_bg_low = 2130837540;
			
			public const int notification_bg_low_normal = 2130837541;
			
			public const int notification_bg_low_pressed = 2130837542;
			
			public const int notification_bg_normal = 2130837543;
			
			public const int notification_bg_normal_pressed = 2130837544;
			
			public const int notification_icon_background = 2130837545;
			
			public const int notification_template_icon_bg = 2130837576;
			
			public const int notification_template_icon_low_bg = 2130837577;
			
			public const int notification_tile_bg = 2130837546;
			
			public const int notify_panel_notification_icon_bg = 2130837547;
			
			public const int PHOTO_BORDER_HIGHLIGHT = 2130837548;
			
			public const int PHOTO_BORDER_NORMAL = 2130837549;
			
			public const int PHOTO_PREVIEW_BORDER = 2130837550;
			
			public const int POST = 2130837551;
			
			public const int PREVIOUS = 2130837552;
			
			public const int REPLY = 2130837553;
			
			public const int SEARCH = 2130837554;
			
			public const int SEARCH_2 = 2130837555;
			
			public const int SMALL_ADD = 2130837556;
			
			public const int SMALL_ADD2 = 2130837557;
			
			public const int SMALL_BACK = 2130837558;
			
			public const int SMALL_BACK2 = 2130837559;
			
			public const int SMALL_BAD = 2130837560;
			
			public const int SMALL_BUTTON_ADD3 = 2130837561;
			
			public const int SMALL_BUTTON_REMOVE1 = 2130837562;
			
			public const int SMALL_BUTTON_REMOVE2 = 2130837563;
			
			public const int SMALL_BUTTON_REMOVE3 = 2130837564;
			
			public const int SMALL_DELETE = 2130837565;
			
			public const int SMALL_DELETE2 = 2130837566;
			
			public const int SMALL_FORWARD = 2130837567;
			
			public const int SMALL_FORWARD2 = 2130837568;
			
			public const int SMALL_GOOD = 2130837569;
			
			public const int SMALL_REFRESH = 2130837570;
			
			public const int SMALL_REFRESH2 = 2130837571;
			
			public const int SMALL_REMOVE = 2130837572;
			
			public const int SMALL_REMOVE2 = 2130837573;
			
			public const int TOAST_BORDER = 2130837574;
			
			public const int YELLOW_BULB = 2130837575;
			
			public const int agroclinic = 2131820544;
			
			public const int background_photo_select = 2131820545;
			
			public const int background_photo_unselect = 2131820546;
			
			public const int BulletBook = 2131820547;
			
			public const int BulletInfo = 2131820548;
			
			public const int Button_TipInfo = 2131820549;
			
			public const int help_icon = 2131820550;
			
			public const int icon_replies_white18 = 2131820551;
			
			public const int IconTips = 2131820552;
			
			public const int info_icon = 2131820553;
			
			public const int LowGreenIcon = 2131820554;
			
			public const int LowWhiteIcon = 2131820555;
			
			public const int powered_by_google_light = 2131820556;
			
			public const int symbol_tip = 2131820557;
			
			public const int thumb_biosecurity = 2131820558;
			
			public const int thumb_decision = 2131820559;
			
			public const int thumb_diagnosis = 2131820560;
			
			public const int thumb_search = 2131820561;
			
			public const int thumb_symptom = 2131820562;
			
			static Drawable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable() {
			}
		}
		
		public class Id {
			
			public const int AdapterViewFlipperBiosecurity = 2131427532;
			
			public const int AdapterViewFlipperBiosecurityImages = 2131427778;
			
			public const int AdapterViewFlipperConsult = 2131427547;
			
			public const int AdapterViewFlipperConsultPhotos_Preview = 2131428209;
			
			public const int AdapterViewFlipperContentDialog_Content = 2131427376;
			
			public const int AdapterViewFlipperDiseaseImages = 2131428330;
			
			public const int AdapterViewFlipperFlipContent = 2131427388;
			
			public const int AdapterViewFlipperHome_Diseases = 2131427591;
			
			public const int AdapterViewFlipperImages = 2131427614;
			
			public const int AdapterViewFlipperSymptomImages = 2131428492;
			
			public const int AdapterViewFlipperSymptoms = 2131427768;
			
			public const int AutoCompleteTextViewHome_Search = 2131427595;
			
			public const int AutoCompleteTextViewSearch_Searchword = 2131427619;
			
			public const int CheckBoxCheckItem_Checker = 2131427492;
			
			public const int CheckBoxHome_BacterialFilter = 2131427601;
			
			public const int CheckBoxHome_ComplexFilter = 2131427606;
			
			public const int CheckBoxHome_ConditionFilter = 2131427603;
			
			public const int CheckBoxHome_DeficiencyFilter = 2131427605;
			
			public const int CheckBoxHome_ExternalParasiteFilter = 2131427608;
			
			public const int CheckBoxHome_FungalFilter = 2131427602;
			
			public const int CheckBoxHome_InternalParasiteFilter = 2131427607;
			
			public const int CheckBoxHome_ViralFilter = 2131427600;
			
			public const int CheckBoxSearch_Biosecurity = 2131427626;
			
			public const int CheckBoxSearch_Diseases = 2131427624;
			
			public const int CheckBoxSearch_Matchcase = 2131427629;
			
			public const int CheckBoxSearch_Matchword = 2131427630;
			
			public const int CheckBoxSearch_Symptoms = 2131427625;
			
			public const int CheckBoxSettings_AnimateEnabledCheck = 2131427689;
			
			public const int CheckBoxSettings_DiagnosisStrictCheck = 2131427707;
			
			public const int CheckBoxSettings_DiagnosisWeightCheck = 2131427701;
			
			public const int CheckBoxSettings_GeneralTipsCheck = 2131427657;
			
			public const int CheckBoxSettings_ImagesCaptionCheck = 2131427677;
			
			public const int CheckBoxSettings_ImagesShowCheck = 2131427672;
			
			public const int CheckBoxTip_HideTips = 2131428539;
			
			public const int ConsultAboutBird_TypeSpacer = 2131427826;
			
			public const int EditTextCodeDialog_Code = 2131427364;
			
			public const int EditTextConsultAboutBird_AgeAnswer = 2131427835;
			
			public const int EditTextConsultAboutBird_FlockAnswer = 2131427842;
			
			public const int EditTextConsultAboutBird_MixedFlockDetails = 2131427862;
			
			public const int EditTextConsultAboutBird_TypeAnswer = 2131427828;
			
			public const int EditTextConsultAboutFarm_CountryAnswer = 2131427918;
			
			public const int EditTextConsultAboutFarm_FeedOtherAnswer = 2131427896;
			
			public const int EditTextConsultAboutFarm_HousingOtherAnswer = 2131427882;
			
			public const int EditTextConsultAboutFarm_WaterOtherAnswer = 2131427911;
			
			public const int EditTextConsultAboutFarm_WeatherAnswer = 2131427925;
			
			public const int EditTextConsultDescription_Problem = 2131427810;
			
			public const int EditTextConsultEndSender_EmailAnswer = 2131428268;
			
			public const int EditTextConsultEndSender_NameAnswer = 2131428262;
			
			public const int EditTextConsultEndSender_PhoneAnswer = 2131428274;
			
			public const int EditTextConsultMisc_DeathDetails = 2131428135;
			
			public const int EditTextConsultMisc_DroppingsDetails = 2131428147;
			
			public const int EditTextConsultMisc_FeatherLossDetails = 2131428171;
			
			public const int EditTextConsultMisc_SwellingsDetails = 2131428159;
			
			public const int EditTextConsultPhotos_ControlCaption = 2131428215;
			
			public const int EditTextConsultSpecific_BeakDetails = 2131428069;
			
			public const int EditTextConsultSpecific_BehaviourDetails = 2131428093;
			
			public const int EditTextConsultSpecific_EyeDetails = 2131428033;
			
			public const int EditTextConsultSpecific_LegDetails = 2131428057;
			
			public const int EditTextConsultSpecific_OtherDetails = 2131428117;
			
			public const int EditTextConsultSpecific_PerfDetails = 2131428105;
			
			public const int EditTextConsultSpecific_RespiratoryDetails = 2131428081;
			
			public const int EditTextConsultSpecific_SkinDetails = 2131428045;
			
			public const int EditTextRegisterDialog_EmailAnswer = 2131427423;
			
			public const int EditTextRegisterDialog_LocationAnswer = 2131427435;
			
			public const int EditTextRegisterDialog_NameAnswer = 2131427417;
			
			public const int EditTextRegisterDialog_PhoneAnswer = 2131427429;
			
			public const int EditTextSettings_UserEmail = 2131427738;
			
			public const int EditTextSettings_UserID = 2131427729;
			
			public const int EditTextSettings_UserName = 2131427734;
			
			public const int EditTextSettings_UserPhone = 2131427741;
			
			public const int EditTextSettings_UsrLocation = 2131427745;
			
			public const int ExpandableListViewDiagnosis_Symptoms = 2131427563;
			
			public const int FrameLayoutConsultAboutFarm_Feed = 2131427889;
			
			public const int FrameLayoutConsultAboutFarm_Housing = 2131427874;
			
			public const int FrameLayoutConsultAboutFarm_Water = 2131427903;
			
			public const int GridLayoutConsultPhotos_ThumbsGrid = 2131428224;
			
			public const int GridLayoutDiseaseSummary_PartOne = 2131428345;
			
			public const int GridLayoutDiseaseSummary_PartTwo = 2131428355;
			
			public const int HorizontalScrollViewBiosecurity_Tabs = 2131427528;
			
			public const int HorizontalScrollViewFlipContent_Tabs = 2131427386;
			
			public const int HorizontalScrollViewHome_Tabs = 2131427581;
			
			public const int HorizontalScrollViewSymptoms_Tabs = 2131427764;
			
			public const int ImageViewBiosecurityImages_Fullscreen = 2131427782;
			
			public const int ImageViewBiosecurityImages_Options = 2131427781;
			
			public const int ImageViewBiosecurityImages_References = 2131427784;
			
			public const int ImageViewBiosecurity_ActionBarIcon = 2131427524;
			
			public const int ImageViewBiosecurity_ActionBarOptions = 2131427526;
			
			public const int ImageViewBulletButton_Info = 2131427465;
			
			public const int ImageViewBuyAdDialog_Image = 2131427346;
			
			public const int ImageViewCodeDialog_HeaderHelpButton = 2131427360;
			
			public const int ImageViewCodeDialog_RedeemCodeHint = 2131427369;
			
			public const int ImageViewConsultAboutBird_AgeHint = 2131427837;
			
			public const int ImageViewConsultAboutBird_FlockHint = 2131427844;
			
			public const int ImageViewConsultAboutBird_HeaderHelpButton = 2131427821;
			
			public const int ImageViewConsultAboutBird_MixedFlockHint = 2131427855;
			
			public const int ImageViewConsultAboutBird_MultiFlockHint = 2131427848;
			
			public const int ImageViewConsultAboutBird_TypeHint = 2131427830;
			
			public const int ImageViewConsultAboutFarm_CountryHint = 2131427920;
			
			public const int ImageViewConsultAboutFarm_FeedHint = 2131427888;
			
			public const int ImageViewConsultAboutFarm_FeedOtherHint = 2131427898;
			
			public const int ImageViewConsultAboutFarm_FooterHelpButton = 2131427930;
			
			public const int ImageViewConsultAboutFarm_HeaderHelpButton = 2131427867;
			
			public const int ImageViewConsultAboutFarm_HousingHint = 2131427873;
			
			public const int ImageViewConsultAboutFarm_HousingOtherHint = 2131427884;
			
			public const int ImageViewConsultAboutFarm_WaterHint = 2131427902;
			
			public const int ImageViewConsultAboutFarm_WaterOtherHint = 2131427913;
			
			public const int ImageViewConsultAboutFarm_WeatherAnswerHint = 2131427927;
			
			public const int ImageViewConsultAd_Close = 2131428244;
			
			public const int ImageViewConsultAd_Icon = 2131428243;
			
			public const int ImageViewConsultAppearance_DepressionHint = 2131427944;
			
			public const int ImageViewConsultAppearance_EmaciationHint = 2131427958;
			
			public const int ImageViewConsultAppearance_HeaderHelpButton = 2131427938;
			
			public const int ImageViewConsultAppearance_PoorGrowthHint = 2131427979;
			
			public const int ImageViewConsultAppearance_RuffledHint = 2131427965;
			
			public const int ImageViewConsultAppearance_UnthriftyHint = 2131427972;
			
			public const int ImageViewConsultAppearance_WeaknessHint = 2131427951;
			
			public const int ImageViewConsultBehaviour_AnorexiaHint = 2131427992;
			
			public const int ImageViewConsultBehaviour_FooterHelpButton = 2131428012;
			
			public const int ImageViewConsultBehaviour_HeaderHelpButton = 2131427986;
			
			public const int ImageViewConsultBehaviour_HuddlingHint = 2131428006;
			
			public const int ImageViewConsultBehaviour_LethargyHint = 2131427999;
			
			public const int ImageViewConsultDescription_FooterHelpButton = 2131427813;
			
			public const int ImageViewConsultDescription_HeaderHelpButton = 2131427807;
			
			public const int ImageViewConsultEndSender_EmailHint = 2131428270;
			
			public const int ImageViewConsultEndSender_HeaderHelpButton = 2131428256;
			
			public const int ImageViewConsultEndSender_NameHint = 2131428264;
			
			public const int ImageViewConsultEndSender_PhoneHint = 2131428276;
			
			public const int ImageViewConsultEndSender_PostButtonIcon = 2131428278;
			
			public const int ImageViewConsultHeader_HelpButton = 2131427542;
			
			public const int ImageViewConsultIntro_StartButtonIcon = 2131428286;
			
			public const int ImageViewConsultMisc_DeathHint = 2131428128;
			
			public const int ImageViewConsultMisc_DroppingsHint = 2131428140;
			
			public const int ImageViewConsultMisc_FeatherLossHint = 2131428164;
			
			public const int ImageViewConsultMisc_FooterHelpButton = 2131428203;
			
			public const int ImageViewConsultMisc_HeaderHelpButton = 2131428122;
			
			public const int ImageViewConsultMisc_NoSignHint = 2131428197;
			
			public const int ImageViewConsultMisc_SwellingsHint = 2131428152;
			
			public const int ImageViewConsultMisc_ThirstHint = 2131428183;
			
			public const int ImageViewConsultMisc_VomitHint = 2131428190;
			
			public const int ImageViewConsultMisc_WetLitterHint = 2131428176;
			
			public const int ImageViewConsultPhotos_ControlCameraAdd = 2131428213;
			
			public const int ImageViewConsultPhotos_ControlDelete = 2131428216;
			
			public const int ImageViewConsultPhotos_ControlGalleryAdd = 2131428212;
			
			public const int ImageViewConsultPhotos_Thumb1 = 2131428225;
			
			public const int ImageViewConsultPhotos_Thumb10 = 2131428234;
			
			public const int ImageViewConsultPhotos_Thumb2 = 2131428226;
			
			public const int ImageViewConsultPhotos_Thumb3 = 2131428227;
			
			public const int ImageViewConsultPhotos_Thumb4 = 2131428228;
			
			public const int ImageViewConsultPhotos_Thumb5 = 2131428229;
			
			public const int ImageViewConsultPhotos_Thumb6 = 2131428230;
			
			public const int ImageViewConsultPhotos_Thumb7 = 2131428231;
			
			public const int ImageViewConsultPhotos_Thumb8 = 2131428232;
			
			public const int ImageViewConsultPhotos_Thumb9 = 2131428233;
			
			public const int ImageViewConsultPhotos_ThumbsFullscreen = 2131428238;
			
			public const int ImageViewConsultPhotos_ThumbsHeaderHelpButton = 2131428220;
			
			public const int ImageViewConsultPhotos_ThumbsOptions = 2131428237;
			
			public const int ImageViewConsultSpecific_BeakHint = 2131428062;
			
			public const int ImageViewConsultSpecific_BehaviourHint = 2131428086;
			
			public const int ImageViewConsultSpecific_EyeHint = 2131428026;
			
			public const int ImageViewConsultSpecific_HeaderHelpButton = 2131428020;
			
			public const int ImageViewConsultSpecific_LegHint = 2131428050;
			
			public const int ImageViewConsultSpecific_OtherHint = 2131428110;
			
			public const int ImageViewConsultSpecific_PerfHint = 2131428098;
			
			public const int ImageViewConsultSpecific_RespiratoryHint = 2131428074;
			
			public const int ImageViewConsultSpecific_SkinHint = 2131428038;
			
			public const int ImageViewConsult_ActionBarIcon = 2131427536;
			
			public const int ImageViewConsult_ActionBarOptions = 2131427538;
			
			public const int ImageViewContentDialog_CloseDialog = 2131427374;
			
			public const int ImageViewDiagnosisResult_OptionsButton = 2131427476;
			
			public const int ImageViewDiagnosis_ActionBarIcon = 2131427551;
			
			public const int ImageViewDiagnosis_ActionBarOptions = 2131427555;
			
			public const int ImageViewDiagnosis_ResultsHelp = 2131427566;
			
			public const int ImageViewDiagnosis_ResultsOptions = 2131427567;
			
			public const int ImageViewDiagnosis_SymptomsHelp = 2131427561;
			
			public const int ImageViewDiagnosis_SymptomsOptions = 2131427562;
			
			public const int ImageViewDiseaseImages_AdButton = 2131428340;
			
			public const int ImageViewDiseaseImages_AdIcon = 2131428327;
			
			public const int ImageViewDiseaseImages_Fullscreen = 2131428334;
			
			public const int ImageViewDiseaseImages_Options = 2131428333;
			
			public const int ImageViewDiseaseImages_References = 2131428336;
			
			public const int ImageViewDiseasePrevention_AdButton = 2131428439;
			
			public const int ImageViewDiseasePrevention_AdIcon = 2131428429;
			
			public const int ImageViewDiseaseSymptoms_AdButton = 2131428397;
			
			public const int ImageViewDiseaseSymptoms_AdIcon = 2131428386;
			
			public const int ImageViewDiseaseTreatment_AdButton = 2131428421;
			
			public const int ImageViewDiseaseTreatment_AdIcon = 2131428411;
			
			public const int ImageViewExpandHeader_Icon = 2131427478;
			
			public const int ImageViewFlipContent_CloseDialog = 2131427384;
			
			public const int ImageViewFlipContent_Help = 2131427383;
			
			public const int ImageViewHome_ActionBarDiseaseOptions = 2131427578;
			
			public const int ImageViewHome_ActionBarIcon = 2131427576;
			
			public const int ImageViewHome_ActionBarOptions = 2131427579;
			
			public const int ImageViewHome_CancelSearch = 2131427596;
			
			public const int ImageViewHome_CloseDiseaseFilters = 2131427610;
			
			public const int ImageViewHome_ConsultExpertButton = 2131427588;
			
			public const int ImageViewHome_DiseaseListOptions = 2131427597;
			
			public const int ImageViewHome_OpenDiseaseList = 2131427583;
			
			public const int ImageViewHome_Search = 2131427594;
			
			public const int ImageViewPhotos_Image = 2131428458;
			
			public const int ImageViewRegisterDialog_EmailHint = 2131427425;
			
			public const int ImageViewRegisterDialog_HeaderHelpButton = 2131427412;
			
			public const int ImageViewRegisterDialog_LocationHint = 2131427437;
			
			public const int ImageViewRegisterDialog_NameHint = 2131427419;
			
			public const int ImageViewRegisterDialog_PhoneHint = 2131427431;
			
			public const int ImageViewRegisterDialog_RegisterHint = 2131427439;
			
			public const int ImageViewSearch_CloseSettings = 2131427632;
			
			public const int ImageViewSearch_Icon = 2131427618;
			
			public const int ImageViewSearch_Options = 2131427620;
			
			public const int ImageViewSearch_SettingsHint = 2131427634;
			
			public const int ImageViewSettings_ActionBarIcon = 2131427643;
			
			public const int ImageViewSettings_ActionBarOptions = 2131427645;
			
			public const int ImageViewSettings_UserIDHint = 2131427730;
			
			public const int ImageViewSplash_AppLogo = 2131427749;
			
			public const int ImageViewSymptomImages_Fullscreen = 2131428496;
			
			public const int ImageViewSymptomImages_Options = 2131428495;
			
			public const int ImageViewSymptomImages_References = 2131428498;
			
			public const int ImageViewSymptomNote1_Alert = 2131428481;
			
			public const int ImageViewSymptomNote_HelpButton = 2131428476;
			
			public const int ImageViewSymptoms_ActionBarIcon = 2131427760;
			
			public const int ImageViewSymptoms_ActionBarOptions = 2131427762;
			
			public const int ImageViewTip_Close = 2131428535;
			
			public const int ImageViewTip_Icon = 2131428531;
			
			public const int ImageViewTip_Next = 2131428542;
			
			public const int ImageViewTip_Previous = 2131428541;
			
			public const int LinearLayout = 2131427485;
			
			public const int LinearLayoutBiosecurityDescription = 2131427785;
			
			public const int LinearLayoutBiosecurityDescription_Body = 2131427788;
			
			public const int LinearLayoutBiosecurityDescription_BottomDivider = 2131427790;
			
			public const int LinearLayoutBiosecurityDescription_Buttons = 2131427791;
			
			public const int LinearLayoutBiosecurityDescription_TopDivider = 2131427787;
			
			public const int LinearLayoutBiosecurityImages = 2131427771;
			
			public const int LinearLayoutBiosecurityImages_Body = 2131427777;
			
			public const int LinearLayoutBiosecurityImages_BottomDivider = 2131427779;
			
			public const int LinearLayoutBiosecurityImages_Buttons = 2131427780;
			
			public const int LinearLayoutBiosecurityImages_Titles = 2131427772;
			
			public const int LinearLayoutBiosecurityImages_TopDivider = 2131427776;
			
			public const int LinearLayoutBiosecurityPoints = 2131427793;
			
			public const int LinearLayoutBiosecurityPoints_Body = 2131427799;
			
			public const int LinearLayoutBiosecurityPoints_BottomDivider = 2131427801;
			
			public const int LinearLayoutBiosecurityPoints_Buttons = 2131427802;
			
			public const int LinearLayoutBiosecurityPoints_Titles = 2131427794;
			
			public const int LinearLayoutBiosecurityPoints_TopDivider = 2131427798;
			
			public const int LinearLayoutBiosecurity_ActionBar = 2131427523;
			
			public const int LinearLayoutBiosecurity_ActionBarParent = 2131427522;
			
			public const int LinearLayoutBiosecurity_ActionBarTabs = 2131427527;
			
			public const int LinearLayoutBiosecurity_Body = 2131427531;
			
			public const int LinearLayoutBiosecurity_BodyParent = 2131427530;
			
			public const int LinearLayoutBiosecurity_TabHost = 2131427529;
			
			public const int LinearLayoutBulletButton_Button = 2131427462;
			
			public const int LinearLayoutBuyAdDialogBody = 2131427341;
			
			public const int LinearLayoutBuyAdDialogImageBody = 2131427345;
			
			public const int LinearLayoutBuyAdDialogInfoBody = 2131427342;
			
			public const int LinearLayoutBuyAdDialog_ActionBar = 2131427338;
			
			public const int LinearLayoutBuyAdDialog_Buttons = 2131427347;
			
			public const int LinearLayoutCheckItem = 2131427487;
			
			public const int LinearLayoutCheckItem_Body = 2131427490;
			
			public const int LinearLayoutCheckItem_BottomLiner = 2131427499;
			
			public const int LinearLayoutCheckItem_Button = 2131427493;
			
			public const int LinearLayoutCheckItem_Group = 2131427491;
			
			public const int LinearLayoutCheckItem_Parent = 2131427488;
			
			public const int LinearLayoutCheckItem_SubItems = 2131427496;
			
			public const int LinearLayoutCheckItem_TopLiner = 2131427497;
			
			public const int LinearLayoutCodeDialogBody = 2131427354;
			
			public const int LinearLayoutCodeDialogBodyParent = 2131427357;
			
			public const int LinearLayoutCodeDialog_ActionBar = 2131427351;
			
			public const int LinearLayoutCodeDialog_ApplyButton = 2131427366;
			
			public const int LinearLayoutCodeDialog_Buttons = 2131427368;
			
			public const int LinearLayoutCodeDialog_Code = 2131427362;
			
			public const int LinearLayoutCodeDialog_CodeInput = 2131427363;
			
			public const int LinearLayoutCodeDialog_CodeLiner = 2131427365;
			
			public const int LinearLayoutCodeDialog_Header = 2131427358;
			
			public const int LinearLayoutCodeDialog_TopDivider = 2131427361;
			
			public const int LinearLayoutConsultAboutBird_Age = 2131427831;
			
			public const int LinearLayoutConsultAboutBird_AgeAnswer = 2131427834;
			
			public const int LinearLayoutConsultAboutBird_AgeLiner = 2131427836;
			
			public const int LinearLayoutConsultAboutBird_Body = 2131427818;
			
			public const int LinearLayoutConsultAboutBird_Flock = 2131427838;
			
			public const int LinearLayoutConsultAboutBird_FlockAnswer = 2131427841;
			
			public const int LinearLayoutConsultAboutBird_FlockLiner = 2131427843;
			
			public const int LinearLayoutConsultAboutBird_Header = 2131427819;
			
			public const int LinearLayoutConsultAboutBird_MixedFlock = 2131427852;
			
			public const int LinearLayoutConsultAboutBird_MixedFlockDetails = 2131427861;
			
			public const int LinearLayoutConsultAboutBird_MixedFlockDetailsParent = 2131427859;
			
			public const int LinearLayoutConsultAboutBird_MixedFlockLiner = 2131427863;
			
			public const int LinearLayoutConsultAboutBird_MixedFlockOtherSpecific_RespiratoryDetails = 2131428080;
			
			public const int LinearLayoutConsultAboutBird_MixedFlockQuestion = 2131427853;
			
			public const int LinearLayoutConsultAboutBird_MultiFlock = 2131427845;
			
			public const int LinearLayoutConsultAboutBird_MultiFlockQuestion = 2131427846;
			
			public const int LinearLayoutConsultAboutBird_TopDivider = 2131427823;
			
			public const int LinearLayoutConsultAboutBird_Type = 2131427824;
			
			public const int LinearLayoutConsultAboutBird_TypeAnswer = 2131427827;
			
			public const int LinearLayoutConsultAboutBird_TypeLiner = 2131427829;
			
			public const int LinearLayoutConsultAboutFarm = 2131427864;
			
			public const int LinearLayoutConsultAboutFarm_BottomDivider = 2131427928;
			
			public const int LinearLayoutConsultAboutFarm_Buttons = 2131427929;
			
			public const int LinearLayoutConsultAboutFarm_Country = 2131427914;
			
			public const int LinearLayoutConsultAboutFarm_CountryAnswer = 2131427917;
			
			public const int LinearLayoutConsultAboutFarm_CountryLiner = 2131427919;
			
			public const int LinearLayoutConsultAboutFarm_Feed = 2131427885;
			
			public const int LinearLayoutConsultAboutFarm_FeedOther = 2131427894;
			
			public const int LinearLayoutConsultAboutFarm_FeedOtherAnswer = 2131427895;
			
			public const int LinearLayoutConsultAboutFarm_FeedOtherLiner = 2131427897;
			
			public const int LinearLayoutConsultAboutFarm_FeedQuestion = 2131427886;
			
			public const int LinearLayoutConsultAboutFarm_Header = 2131427865;
			
			public const int LinearLayoutConsultAboutFarm_Housing = 2131427870;
			
			public const int LinearLayoutConsultAboutFarm_HousingOther = 2131427880;
			
			public const int LinearLayoutConsultAboutFarm_HousingOtherAnswer = 2131427881;
			
			public const int LinearLayoutConsultAboutFarm_HousingOtherLiner = 2131427883;
			
			public const int LinearLayoutConsultAboutFarm_HousingQuestion = 2131427871;
			
			public const int LinearLayoutConsultAboutFarm_TopDivider = 2131427869;
			
			public const int LinearLayoutConsultAboutFarm_Water = 2131427899;
			
			public const int LinearLayoutConsultAboutFarm_WaterOther = 2131427909;
			
			public const int LinearLayoutConsultAboutFarm_WaterOtherAnswer = 2131427910;
			
			public const int LinearLayoutConsultAboutFarm_WaterOtherLiner = 2131427912;
			
			public const int LinearLayoutConsultAboutFarm_WaterQuestion = 2131427900;
			
			public const int LinearLayoutConsultAboutFarm_Weather = 2131427921;
			
			public const int LinearLayoutConsultAboutFarm_WeatherAnswer = 2131427924;
			
			public const int LinearLayoutConsultAboutFarm_WeatherAnswerLiner = 2131427926;
			
			public const int LinearLayoutConsultAd_Buttons = 2131428246;
			
			public const int LinearLayoutConsultAd_Header = 2131428241;
			
			public const int LinearLayoutConsultAd_Icon = 2131428242;
			
			public const int LinearLayoutConsultAppearance = 2131427935;
			
			public const int LinearLayoutConsultAppearance_Depression = 2131427941;
			
			public const int LinearLayoutConsultAppearance_DepressionQuestion = 2131427942;
			
			public const int LinearLayoutConsultAppearance_Emaciation = 2131427955;
			
			public const int LinearLayoutConsultAppearance_EmaciationQuestion = 2131427956;
			
			public const int LinearLayoutConsultAppearance_Header = 2131427936;
			
			public const int LinearLayoutConsultAppearance_PoorGrowth = 2131427976;
			
			public const int LinearLayoutConsultAppearance_PoorGrowthQuestion = 2131427977;
			
			public const int LinearLayoutConsultAppearance_Ruffled = 2131427962;
			
			public const int LinearLayoutConsultAppearance_RuffledQuestion = 2131427963;
			
			public const int LinearLayoutConsultAppearance_TopDivider = 2131427940;
			
			public const int LinearLayoutConsultAppearance_Unthrifty = 2131427969;
			
			public const int LinearLayoutConsultAppearance_UnthriftyQuestion = 2131427970;
			
			public const int LinearLayoutConsultAppearance_Weakness = 2131427948;
			
			public const int LinearLayoutConsultAppearance_WeaknessQuestion = 2131427949;
			
			public const int LinearLayoutConsultBehaviour = 2131427983;
			
			public const int LinearLayoutConsultBehaviour_Anorexia = 2131427989;
			
			public const int LinearLayoutConsultBehaviour_AnorexiaQuestion = 2131427990;
			
			public const int LinearLayoutConsultBehaviour_BottomDivider = 2131428010;
			
			public const int LinearLayoutConsultBehaviour_Buttons = 2131428011;
			
			public const int LinearLayoutConsultBehaviour_Header = 2131427984;
			
			public const int LinearLayoutConsultBehaviour_Huddling = 2131428003;
			
			public const int LinearLayoutConsultBehaviour_HuddlingQuestion = 2131428004;
			
			public const int LinearLayoutConsultBehaviour_Lethargy = 2131427996;
			
			public const int LinearLayoutConsultBehaviour_LethargyQuestion = 2131427997;
			
			public const int LinearLayoutConsultBehaviour_TopDivider = 2131427988;
			
			public const int LinearLayoutConsultDescription_Body = 2131427804;
			
			public const int LinearLayoutConsultDescription_BottomDivider = 2131427811;
			
			public const int LinearLayoutConsultDescription_Buttons = 2131427812;
			
			public const int LinearLayoutConsultDescription_Header = 2131427805;
			
			public const int LinearLayoutConsultDescription_TopDivider = 2131427809;
			
			public const int LinearLayoutConsultEndSender_Email = 2131428265;
			
			public const int LinearLayoutConsultEndSender_EmailAnswer = 2131428267;
			
			public const int LinearLayoutConsultEndSender_EmailLiner = 2131428269;
			
			public const int LinearLayoutConsultEndSender_Header = 2131428254;
			
			public const int LinearLayoutConsultEndSender_Name = 2131428259;
			
			public const int LinearLayoutConsultEndSender_NameAnswer = 2131428261;
			
			public const int LinearLayoutConsultEndSender_NameLiner = 2131428263;
			
			public const int LinearLayoutConsultEndSender_Phone = 2131428271;
			
			public const int LinearLayoutConsultEndSender_PhoneAnswer = 2131428273;
			
			public const int LinearLayoutConsultEndSender_PhoneLiner = 2131428275;
			
			public const int LinearLayoutConsultEndSender_PostButton = 2131428277;
			
			public const int LinearLayoutConsultEndSender_TopDivider = 2131428258;
			
			public const int LinearLayoutConsultEnd_Body = 2131428250;
			
			public const int LinearLayoutConsultEnd_Sender = 2131428253;
			
			public const int LinearLayoutConsultHeader_Subtitle = 2131427543;
			
			public const int LinearLayoutConsultHeader_Title = 2131427540;
			
			public const int LinearLayoutConsultIntro_Body = 2131428281;
			
			public const int LinearLayoutConsultIntro_StartButton = 2131428285;
			
			public const int LinearLayoutConsultMisc = 2131428119;
			
			public const int LinearLayoutConsultMisc_BottomDivider = 2131428201;
			
			public const int LinearLayoutConsultMisc_Buttons = 2131428202;
			
			public const int LinearLayoutConsultMisc_Death = 2131428125;
			
			public const int LinearLayoutConsultMisc_DeathDetails = 2131428134;
			
			public const int LinearLayoutConsultMisc_DeathDetailsLiner = 2131428136;
			
			public const int LinearLayoutConsultMisc_DeathDetailsParent = 2131428132;
			
			public const int LinearLayoutConsultMisc_DeathQuestion = 2131428126;
			
			public const int LinearLayoutConsultMisc_Droppings = 2131428137;
			
			public const int LinearLayoutConsultMisc_DroppingsDetails = 2131428146;
			
			public const int LinearLayoutConsultMisc_DroppingsDetailsLiner = 2131428148;
			
			public const int LinearLayoutConsultMisc_DroppingsDetailsParent = 2131428144;
			
			public const int LinearLayoutConsultMisc_DroppingsQuestion = 2131428138;
			
			public const int LinearLayoutConsultMisc_FeatherLoss = 2131428161;
			
			public const int LinearLayoutConsultMisc_FeatherLossDetails = 2131428170;
			
			public const int LinearLayoutConsultMisc_FeatherLossDetailsLiner = 2131428172;
			
			public const int LinearLayoutConsultMisc_FeatherLossDetailsParent = 2131428168;
			
			public const int LinearLayoutConsultMisc_FeatherLossQuestion = 2131428162;
			
			public const int LinearLayoutConsultMisc_Header = 2131428120;
			
			public const int LinearLayoutConsultMisc_NoSign = 2131428194;
			
			public const int LinearLayoutConsultMisc_NoSignQuestion = 2131428195;
			
			public const int LinearLayoutConsultMisc_Swellings = 2131428149;
			
			public const int LinearLayoutConsultMisc_SwellingsConsultMisc_SwellingsDetails = 2131428158;
			
			public const int LinearLayoutConsultMisc_SwellingsDetailsLiner = 2131428160;
			
			public const int LinearLayoutConsultMisc_SwellingsDetailsParent = 2131428156;
			
			public const int LinearLayoutConsultMisc_SwellingsQuestion = 2131428150;
			
			public const int LinearLayoutConsultMisc_Thirst = 2131428180;
			
			public const int LinearLayoutConsultMisc_ThirstQuestion = 2131428181;
			
			public const int LinearLayoutConsultMisc_TopDivider = 2131428124;
			
			public const int LinearLayoutConsultMisc_Vomit = 2131428187;
			
			public const int LinearLayoutConsultMisc_VomitQuestion = 2131428188;
			
			public const int LinearLayoutConsultMisc_WetLitter = 2131428173;
			
			public const int LinearLayoutConsultMisc_WetLitterQuestion = 2131428174;
			
			public const int LinearLayoutConsultPhotos_ControlLiner = 2131428214;
			
			public const int LinearLayoutConsultPhotos_Controls = 2131428211;
			
			public const int LinearLayoutConsultPhotos_Preview = 2131428208;
			
			public const int LinearLayoutConsultPhotos_Thumbs = 2131428217;
			
			public const int LinearLayoutConsultPhotos_ThumbsBottomDivider = 2131428235;
			
			public const int LinearLayoutConsultPhotos_ThumbsButtons = 2131428236;
			
			public const int LinearLayoutConsultPhotos_ThumbsGridParent = 2131428223;
			
			public const int LinearLayoutConsultPhotos_ThumbsHeader = 2131428218;
			
			public const int LinearLayoutConsultPhotos_ThumbsTopDivider = 2131428222;
			
			public const int LinearLayoutConsultSpecific = 2131428017;
			
			public const int LinearLayoutConsultSpecific_Beak = 2131428059;
			
			public const int LinearLayoutConsultSpecific_BeakDetails = 2131428068;
			
			public const int LinearLayoutConsultSpecific_BeakDetailsLiner = 2131428070;
			
			public const int LinearLayoutConsultSpecific_BeakDetailsParent = 2131428066;
			
			public const int LinearLayoutConsultSpecific_BeakQuestion = 2131428060;
			
			public const int LinearLayoutConsultSpecific_Behaviour = 2131428083;
			
			public const int LinearLayoutConsultSpecific_BehaviourDetails = 2131428092;
			
			public const int LinearLayoutConsultSpecific_BehaviourDetailsLiner = 2131428094;
			
			public const int LinearLayoutConsultSpecific_BehaviourDetailsParent = 2131428090;
			
			public const int LinearLayoutConsultSpecific_BehaviourQuestion = 2131428084;
			
			public const int LinearLayoutConsultSpecific_Eye = 2131428023;
			
			public const int LinearLayoutConsultSpecific_EyeDetails = 2131428032;
			
			public const int LinearLayoutConsultSpecific_EyeDetailsLiner = 2131428034;
			
			public const int LinearLayoutConsultSpecific_EyeDetailsParent = 2131428030;
			
			public const int LinearLayoutConsultSpecific_EyeQuestion = 2131428024;
			
			public const int LinearLayoutConsultSpecific_Header = 2131428018;
			
			public const int LinearLayoutConsultSpecific_Leg = 2131428047;
			
			public const int LinearLayoutConsultSpecific_LegDetails = 2131428056;
			
			public const int LinearLayoutConsultSpecific_LegDetailsLiner = 2131428058;
			
			public const int LinearLayoutConsultSpecific_LegDetailsParent = 2131428054;
			
			public const int LinearLayoutConsultSpecific_LegQuestion = 2131428048;
			
			public const int LinearLayoutConsultSpecific_Other = 2131428107;
			
			public const int LinearLayoutConsultSpecific_OtherDetails = 2131428116;
			
			public const int LinearLayoutConsultSpecific_OtherDetailsLiner = 2131428118;
			
			public const int LinearLayoutConsultSpecific_OtherDetailsParent = 2131428114;
			
			public const int LinearLayoutConsultSpecific_OtherQuestion = 2131428108;
			
			public const int LinearLayoutConsultSpecific_Perf = 2131428095;
			
			public const int LinearLayoutConsultSpecific_PerfDetails = 2131428104;
			
			public const int LinearLayoutConsultSpecific_PerfDetailsLiner = 2131428106;
			
			public const int LinearLayoutConsultSpecific_PerfDetailsParent = 2131428102;
			
			public const int LinearLayoutConsultSpecific_PerfQuestion = 2131428096;
			
			public const int LinearLayoutConsultSpecific_Respiratory = 2131428071;
			
			public const int LinearLayoutConsultSpecific_RespiratoryDetailsLiner = 2131428082;
			
			public const int LinearLayoutConsultSpecific_RespiratoryDetailsParent = 2131428078;
			
			public const int LinearLayoutConsultSpecific_RespiratoryQuestion = 2131428072;
			
			public const int LinearLayoutConsultSpecific_Skin = 2131428035;
			
			public const int LinearLayoutConsultSpecific_SkinDetails = 2131428044;
			
			public const int LinearLayoutConsultSpecific_SkinDetailsLiner = 2131428046;
			
			public const int LinearLayoutConsultSpecific_SkinDetailsParent = 2131428042;
			
			public const int LinearLayoutConsultSpecific_SkinQuestion = 2131428036;
			
			public const int LinearLayoutConsultSpecific_TopDivider = 2131428022;
			
			public const int LinearLayoutConsult_ActionBar = 2131427535;
			
			public const int LinearLayoutConsult_ActionBarParent = 2131427534;
			
			public const int LinearLayoutConsult_Body = 2131427546;
			
			public const int LinearLayoutConsult_Header = 2131427539;
			
			public const int LinearLayoutContentDialog_ActionBar = 2131427372;
			
			public const int LinearLayoutDiagnosisMatch = 2131428304;
			
			public const int LinearLayoutDiagnosisMatch_Body = 2131428310;
			
			public const int LinearLayoutDiagnosisMatch_Titles = 2131428305;
			
			public const int LinearLayoutDiagnosisMatch_TopDivider = 2131428309;
			
			public const int LinearLayoutDiagnosisNoMatch = 2131428311;
			
			public const int LinearLayoutDiagnosisNoMatch_Body = 2131428317;
			
			public const int LinearLayoutDiagnosisNoMatch_Titles = 2131428312;
			
			public const int LinearLayoutDiagnosisNoMatch_TopDivider = 2131428316;
			
			public const int LinearLayoutDiagnosisResult = 2131427468;
			
			public const int LinearLayoutDiagnosisResult_NameBodyButton = 2131427469;
			
			public const int LinearLayoutDiagnosisResult_OptionsButton = 2131427475;
			
			public const int LinearLayoutDiagnosisResult_ScoringBody = 2131427472;
			
			public const int LinearLayoutDiagnosisScoring = 2131428290;
			
			public const int LinearLayoutDiagnosisScoring_Body = 2131428294;
			
			public const int LinearLayoutDiagnosisScoring_BottomDivider = 2131428299;
			
			public const int LinearLayoutDiagnosisScoring_Buttons = 2131428300;
			
			public const int LinearLayoutDiagnosisScoring_ScoreBody = 2131428295;
			
			public const int LinearLayoutDiagnosisScoring_TopDivider = 2131428293;
			
			public const int LinearLayoutDiagnosis_ActionBar = 2131427550;
			
			public const int LinearLayoutDiagnosis_ActionBarParent = 2131427549;
			
			public const int LinearLayoutDiagnosis_ActionBarTitles = 2131427552;
			
			public const int LinearLayoutDiagnosis_Body = 2131427557;
			
			public const int LinearLayoutDiagnosis_BodyParent = 2131427556;
			
			public const int LinearLayoutDiagnosis_Results = 2131427568;
			
			public const int LinearLayoutDiagnosis_ResultsHeader = 2131427564;
			
			public const int LinearLayoutDiagnosis_StatusBar = 2131427571;
			
			public const int LinearLayoutDiagnosis_Symptoms = 2131427558;
			
			public const int LinearLayoutDiagnosis_SymptomsHeader = 2131427559;
			
			public const int LinearLayoutDiseaseAd1 = 2131428365;
			
			public const int LinearLayoutDiseaseAd1_Body = 2131428366;
			
			public const int LinearLayoutDiseaseAd1_BottomDivider = 2131428368;
			
			public const int LinearLayoutDiseaseAd1_Buttons = 2131428369;
			
			public const int LinearLayoutDiseaseAd2 = 2131428398;
			
			public const int LinearLayoutDiseaseAd2_Body = 2131428399;
			
			public const int LinearLayoutDiseaseAd2_BottomDivider = 2131428401;
			
			public const int LinearLayoutDiseaseAd2_Buttons = 2131428402;
			
			public const int LinearLayoutDiseaseAd3 = 2131428451;
			
			public const int LinearLayoutDiseaseAd3_Body = 2131428452;
			
			public const int LinearLayoutDiseaseAd3_BottomDivider = 2131428454;
			
			public const int LinearLayoutDiseaseAd3_Buttons = 2131428455;
			
			public const int LinearLayoutDiseaseDescription = 2131428371;
			
			public const int LinearLayoutDiseaseDescription_Body = 2131428374;
			
			public const int LinearLayoutDiseaseDescription_BottomDivider = 2131428376;
			
			public const int LinearLayoutDiseaseDescription_Buttons = 2131428377;
			
			public const int LinearLayoutDiseaseDescription_TopDivider = 2131428373;
			
			public const int LinearLayoutDiseaseImages = 2131428320;
			
			public const int LinearLayoutDiseaseImages_Ad = 2131428326;
			
			public const int LinearLayoutDiseaseImages_AdButtons = 2131428337;
			
			public const int LinearLayoutDiseaseImages_Body = 2131428329;
			
			public const int LinearLayoutDiseaseImages_BottomDivider = 2131428331;
			
			public const int LinearLayoutDiseaseImages_Buttons = 2131428332;
			
			public const int LinearLayoutDiseaseImages_Titles = 2131428321;
			
			public const int LinearLayoutDiseaseImages_TopDivider = 2131428325;
			
			public const int LinearLayoutDiseasePrevention = 2131428422;
			
			public const int LinearLayoutDiseasePrevention_Ad = 2131428428;
			
			public const int LinearLayoutDiseasePrevention_AdButtons = 2131428436;
			
			public const int LinearLayoutDiseasePrevention_Body = 2131428431;
			
			public const int LinearLayoutDiseasePrevention_BottomDivider = 2131428433;
			
			public const int LinearLayoutDiseasePrevention_Buttons = 2131428434;
			
			public const int LinearLayoutDiseasePrevention_Titles = 2131428423;
			
			public const int LinearLayoutDiseasePrevention_TopDivider = 2131428427;
			
			public const int LinearLayoutDiseaseSeeAlso = 2131428440;
			
			public const int LinearLayoutDiseaseSeeAlso_Body = 2131428446;
			
			public const int LinearLayoutDiseaseSeeAlso_BottomDivider = 2131428448;
			
			public const int LinearLayoutDiseaseSeeAlso_Buttons = 2131428449;
			
			public const int LinearLayoutDiseaseSeeAlso_Titles = 2131428441;
			
			public const int LinearLayoutDiseaseSeeAlso_TopDivider = 2131428445;
			
			public const int LinearLayoutDiseaseSummary = 2131428341;
			
			public const int LinearLayoutDiseaseSummary_Body = 2131428344;
			
			public const int LinearLayoutDiseaseSummary_BottomDivider = 2131428362;
			
			public const int LinearLayoutDiseaseSummary_Buttons = 2131428363;
			
			public const int LinearLayoutDiseaseSummary_PartTwo = 2131428354;
			
			public const int LinearLayoutDiseaseSummary_TopDivider = 2131428343;
			
			public const int LinearLayoutDiseaseSymptoms = 2131428379;
			
			public const int LinearLayoutDiseaseSymptoms_Ad = 2131428385;
			
			public const int LinearLayoutDiseaseSymptoms_AdButtons = 2131428394;
			
			public const int LinearLayoutDiseaseSymptoms_Body = 2131428388;
			
			public const int LinearLayoutDiseaseSymptoms_BottomDivider = 2131428389;
			
			public const int LinearLayoutDiseaseSymptoms_Buttons = 2131428390;
			
			public const int LinearLayoutDiseaseSymptoms_Titles = 2131428380;
			
			public const int LinearLayoutDiseaseSymptoms_TopDivider = 2131428384;
			
			public const int LinearLayoutDiseaseTreatment = 2131428404;
			
			public const int LinearLayoutDiseaseTreatment_Ad = 2131428410;
			
			public const int LinearLayoutDiseaseTreatment_AdButtons = 2131428418;
			
			public const int LinearLayoutDiseaseTreatment_Body = 2131428413;
			
			public const int LinearLayoutDiseaseTreatment_BottomDivider = 2131428415;
			
			public const int LinearLayoutDiseaseTreatment_Buttons = 2131428416;
			
			public const int LinearLayoutDiseaseTreatment_Titles = 2131428405;
			
			public const int LinearLayoutDiseaseTreatment_TopDivider = 2131428409;
			
			public const int LinearLayoutExpandHeader = 2131427477;
			
			public const int LinearLayoutExpandHeader_Body = 2131427480;
			
			public const int LinearLayoutExpandHeader_Subtitles = 2131427482;
			
			public const int LinearLayoutFlipContent_ActionBar = 2131427377;
			
			public const int LinearLayoutFlipContent_ActionBarIconHost = 2131427381;
			
			public const int LinearLayoutFlipContent_ActionBarIcons = 2131427382;
			
			public const int LinearLayoutFlipContent_ActionBarTitles = 2131427378;
			
			public const int LinearLayoutFlipContent_Buttons = 2131427390;
			
			public const int LinearLayoutFlipContent_ButtonsParent = 2131427389;
			
			public const int LinearLayoutFlipContent_TabHost = 2131427387;
			
			public const int LinearLayoutHome_ActionBar = 2131427575;
			
			public const int LinearLayoutHome_ActionBarParent = 2131427574;
			
			public const int LinearLayoutHome_ActionBarTabs = 2131427580;
			
			public const int LinearLayoutHome_BodyParent = 2131427584;
			
			public const int LinearLayoutHome_DiseaseBodyParent = 2131427590;
			
			public const int LinearLayoutHome_DiseaseFilters = 2131427598;
			
			public const int LinearLayoutHome_DiseaseFiltersA = 2131427599;
			
			public const int LinearLayoutHome_DiseaseFiltersB = 2131427604;
			
			public const int LinearLayoutHome_DiseaseFiltersC = 2131427609;
			
			public const int LinearLayoutHome_DiseaseHeader = 2131427585;
			
			public const int LinearLayoutHome_DiseaseHeaderTitle = 2131427586;
			
			public const int LinearLayoutHome_DiseaseList = 2131427592;
			
			public const int LinearLayoutHome_Search = 2131427593;
			
			public const int LinearLayoutHome_TabHost = 2131427582;
			
			public const int LinearLayoutImages_Parent = 2131427613;
			
			public const int LinearLayoutLiner = 2131427486;
			
			public const int LinearLayoutListDialogBody = 2131427398;
			
			public const int LinearLayoutListDialog_ActionBar = 2131427395;
			
			public const int LinearLayoutListDialog_Buttons = 2131427400;
			
			public const int LinearLayoutRegisterDialogBody = 2131427408;
			
			public const int LinearLayoutRegisterDialogBodyParent = 2131427409;
			
			public const int LinearLayoutRegisterDialog_ActionBar = 2131427405;
			
			public const int LinearLayoutRegisterDialog_Buttons = 2131427438;
			
			public const int LinearLayoutRegisterDialog_Email = 2131427420;
			
			public const int LinearLayoutRegisterDialog_EmailAnswer = 2131427422;
			
			public const int LinearLayoutRegisterDialog_EmailLiner = 2131427424;
			
			public const int LinearLayoutRegisterDialog_Header = 2131427410;
			
			public const int LinearLayoutRegisterDialog_Location = 2131427432;
			
			public const int LinearLayoutRegisterDialog_LocationAnswer = 2131427434;
			
			public const int LinearLayoutRegisterDialog_LocationLiner = 2131427436;
			
			public const int LinearLayoutRegisterDialog_Name = 2131427414;
			
			public const int LinearLayoutRegisterDialog_NameAnswer = 2131427416;
			
			public const int LinearLayoutRegisterDialog_NameLiner = 2131427418;
			
			public const int LinearLayoutRegisterDialog_Phone = 2131427426;
			
			public const int LinearLayoutRegisterDialog_PhoneAnswer = 2131427428;
			
			public const int LinearLayoutRegisterDialog_PhoneLiner = 2131427430;
			
			public const int LinearLayoutRegisterDialog_TopDivider = 2131427413;
			
			public const int LinearLayoutSearch = 2131427615;
			
			public const int LinearLayoutSearchSample_Body = 2131428462;
			
			public const int LinearLayoutSearchSample_Border = 2131428461;
			
			public const int LinearLayoutSearchSample_Description = 2131428464;
			
			public const int LinearLayoutSearchSample_Parent = 2131428460;
			
			public const int LinearLayoutSearchSample_TopDivider = 2131428468;
			
			public const int LinearLayoutSearchSymptomNote_Help = 2131428475;
			
			public const int LinearLayoutSearch_ActionBarParent = 2131427616;
			
			public const int LinearLayoutSearch_Body = 2131427635;
			
			public const int LinearLayoutSearch_Buttons = 2131427631;
			
			public const int LinearLayoutSearch_Options = 2131427627;
			
			public const int LinearLayoutSearch_ResultParent = 2131427636;
			
			public const int LinearLayoutSearch_Searchword = 2131427617;
			
			public const int LinearLayoutSearch_Settings = 2131427621;
			
			public const int LinearLayoutSearch_Where = 2131427622;
			
			public const int LinearLayoutSettings_ActionBar = 2131427642;
			
			public const int LinearLayoutSettings_ActionBarParent = 2131427641;
			
			public const int LinearLayoutSettings_Advanced = 2131427710;
			
			public const int LinearLayoutSettings_AdvancedConnect = 2131427718;
			
			public const int LinearLayoutSettings_AdvancedConnectBody = 2131427719;
			
			public const int LinearLayoutSettings_AdvancedConnectLiner = 2131427723;
			
			public const int LinearLayoutSettings_AdvancedMemory = 2131427712;
			
			public const int LinearLayoutSettings_AdvancedMemoryBody = 2131427713;
			
			public const int LinearLayoutSettings_AdvancedMemoryLiner = 2131427717;
			
			public const int LinearLayoutSettings_Animate = 2131427684;
			
			public const int LinearLayoutSettings_AnimateDelay = 2131427691;
			
			public const int LinearLayoutSettings_AnimateDelayBody = 2131427692;
			
			public const int LinearLayoutSettings_AnimateDelayLiner = 2131427695;
			
			public const int LinearLayoutSettings_AnimateEnabled = 2131427686;
			
			public const int LinearLayoutSettings_AnimateEnabledBody = 2131427687;
			
			public const int LinearLayoutSettings_AnimateEnabledLiner = 2131427690;
			
			public const int LinearLayoutSettings_BodyParent = 2131427646;
			
			public const int LinearLayoutSettings_Diagnosis = 2131427696;
			
			public const int LinearLayoutSettings_DiagnosisStrict = 2131427704;
			
			public const int LinearLayoutSettings_DiagnosisStrictBody = 2131427705;
			
			public const int LinearLayoutSettings_DiagnosisStrictLiner = 2131427709;
			
			public const int LinearLayoutSettings_DiagnosisWeight = 2131427698;
			
			public const int LinearLayoutSettings_DiagnosisWeightBody = 2131427699;
			
			public const int LinearLayoutSettings_DiagnosisWeightLiner = 2131427703;
			
			public const int LinearLayoutSettings_General = 2131427647;
			
			public const int LinearLayoutSettings_GeneralClearHistory = 2131427664;
			
			public const int LinearLayoutSettings_GeneralClearHistoryLiner = 2131427666;
			
			public const int LinearLayoutSettings_GeneralSorting = 2131427659;
			
			public const int LinearLayoutSettings_GeneralSortingBody = 2131427660;
			
			public const int LinearLayoutSettings_GeneralSortingLiner = 2131427663;
			
			public const int LinearLayoutSettings_GeneralTextSize = 2131427649;
			
			public const int LinearLayoutSettings_GeneralTextSizeBody = 2131427650;
			
			public const int LinearLayoutSettings_GeneralTextSizeLiner = 2131427653;
			
			public const int LinearLayoutSettings_GeneralTips = 2131427654;
			
			public const int LinearLayoutSettings_GeneralTipsBody = 2131427655;
			
			public const int LinearLayoutSettings_GeneralTipsLiner = 2131427658;
			
			public const int LinearLayoutSettings_Images = 2131427667;
			
			public const int LinearLayoutSettings_ImagesCaption = 2131427674;
			
			public const int LinearLayoutSettings_ImagesCaptionBody = 2131427675;
			
			public const int LinearLayoutSettings_ImagesCaptionLiner = 2131427678;
			
			public const int LinearLayoutSettings_ImagesShow = 2131427669;
			
			public const int LinearLayoutSettings_ImagesShowBody = 2131427670;
			
			public const int LinearLayoutSettings_ImagesShowLiner = 2131427673;
			
			public const int LinearLayoutSettings_ImagesSize = 2131427679;
			
			public const int LinearLayoutSettings_ImagesSizeBody = 2131427680;
			
			public const int LinearLayoutSettings_ImagesSizeLiner = 2131427683;
			
			public const int LinearLayoutSettings_User = 2131427724;
			
			public const int LinearLayoutSettings_UserEmail = 2131427736;
			
			public const int LinearLayoutSettings_UserID = 2131427726;
			
			public const int LinearLayoutSettings_UserIDBody = 2131427728;
			
			public const int LinearLayoutSettings_UserIDLiner = 2131427731;
			
			public const int LinearLayoutSettings_UserLocation = 2131427743;
			
			public const int LinearLayoutSettings_UserLocationLiner = 2131427746;
			
			public const int LinearLayoutSettings_UserName = 2131427732;
			
			public const int LinearLayoutSettings_UserNameLiner = 2131427735;
			
			public const int LinearLayoutSettings_UserPhone = 2131427739;
			
			public const int LinearLayoutSettings_UserPhoneLiner = 2131427742;
			
			public const int LinearLayoutSplash_AppLogo = 2131427748;
			
			public const int LinearLayoutSplash_AppName = 2131427750;
			
			public const int LinearLayoutSplash_Body = 2131427747;
			
			public const int LinearLayoutSplash_Progress = 2131427754;
			
			public const int LinearLayoutSubTitle = 2131427500;
			
			public const int LinearLayoutSymptomAppliesTo_Titles = 2131428519;
			
			public const int LinearLayoutSymptomAttributes = 2131428506;
			
			public const int LinearLayoutSymptomAttributes_Body = 2131428512;
			
			public const int LinearLayoutSymptomAttributes_BottomDivider = 2131428513;
			
			public const int LinearLayoutSymptomAttributes_Buttons = 2131428514;
			
			public const int LinearLayoutSymptomAttributes_Titles = 2131428507;
			
			public const int LinearLayoutSymptomAttributes_TopDivider = 2131428511;
			
			public const int LinearLayoutSymptomDescription = 2131428499;
			
			public const int LinearLayoutSymptomDescription_BottomDivider = 2131428503;
			
			public const int LinearLayoutSymptomDescription_Buttons = 2131428504;
			
			public const int LinearLayoutSymptomDescription_TopDivider = 2131428501;
			
			public const int LinearLayoutSymptomImages = 2131428485;
			
			public const int LinearLayoutSymptomImages_Body = 2131428491;
			
			public const int LinearLayoutSymptomImages_BottomDivider = 2131428493;
			
			public const int LinearLayoutSymptomImages_Buttons = 2131428494;
			
			public const int LinearLayoutSymptomImages_Titles = 2131428486;
			
			public const int LinearLayoutSymptomImages_TopDivider = 2131428490;
			
			public const int LinearLayoutSymptomNote = 2131428470;
			
			public const int LinearLayoutSymptomNote1 = 2131428479;
			
			public const int LinearLayoutSymptomNote1_Alert = 2131428480;
			
			public const int LinearLayoutSymptomNote1_Body = 2131428482;
			
			public const int LinearLayoutSymptomNote_Header = 2131428471;
			
			public const int LinearLayoutSymptomNote_Titles = 2131428472;
			
			public const int LinearLayoutSymptomNote_TopDivider = 2131428477;
			
			public const int LinearLayoutSymptomsAppliesTo = 2131428518;
			
			public const int LinearLayoutSymptomsAppliesTo_Buttons = 2131428525;
			
			public const int LinearLayoutSymptomsAppliesTo_TopDivider = 2131428523;
			
			public const int LinearLayoutSymptoms_ActionBar = 2131427759;
			
			public const int LinearLayoutSymptoms_ActionBarParent = 2131427758;
			
			public const int LinearLayoutSymptoms_ActionBarTabs = 2131427763;
			
			public const int LinearLayoutSymptoms_Body = 2131427767;
			
			public const int LinearLayoutSymptoms_BodyParent = 2131427766;
			
			public const int LinearLayoutSymptoms_TabHost = 2131427765;
			
			public const int LinearLayoutTab_Highlight = 2131428528;
			
			public const int LinearLayoutTermsDialogBody = 2131427445;
			
			public const int LinearLayoutTermsDialog_ActionBar = 2131427442;
			
			public const int LinearLayoutTermsOfUse_Buttons = 2131427447;
			
			public const int LinearLayoutTextDialog_ActionBar = 2131427450;
			
			public const int LinearLayoutTextDialog_Body = 2131427452;
			
			public const int LinearLayoutTextDialog_Buttons = 2131427457;
			
			public const int LinearLayoutTextDialog_ButtonsParent = 2131427456;
			
			public const int LinearLayoutTip_Body = 2131428536;
			
			public const int LinearLayoutTip_BodyParent = 2131428532;
			
			public const int LinearLayoutTip_Controls = 2131428538;
			
			public const int LinearLayoutTip_Header = 2131428533;
			
			public const int LinearLayoutTip_Icon = 2131428530;
			
			public const int LinearLayoutTip_Parent = 2131428529;
			
			public const int ListViewCheckItem_SubItems = 2131427498;
			
			public const int ListViewDiagnosis_Results = 2131427569;
			
			public const int ListViewDiseaseSeeAlso_List = 2131428447;
			
			public const int ListViewHome_DiseaseList = 2131427611;
			
			public const int ListViewListDialog_List = 2131427399;
			
			public const int ListViewSearch_Results = 2131427637;
			
			public const int ListViewSymptomsAppliesTo_List = 2131428524;
			
			public const int Popup_BiosecurityInfo = 2131428566;
			
			public const int Popup_BuyNow = 2131428575;
			
			public const int Popup_Consult = 2131428569;
			
			public const int Popup_ConsultDelete = 2131428543;
			
			public const int Popup_ConsultHistory = 2131428545;
			
			public const int Popup_ConsultPhotoAutoScroll = 2131428546;
			
			public const int Popup_ConsultPhotoChangeImageSize = 2131428547;
			
			public const int Popup_ConsultPhotoDetails = 2131428548;
			
			public const int Popup_ConsultPhotoRemoveAll = 2131428549;
			
			public const int Popup_ConsultReset = 2131428544;
			
			public const int Popup_ContactUs = 2131428578;
			
			public const int Popup_Diagnosis = 2131428568;
			
			public const int Popup_DiagnosisCollapseResults = 2131428557;
			
			public const int Popup_DiagnosisExpandSymptoms = 2131428560;
			
			public const int Popup_DiagnosisHelp = 2131428553;
			
			public const int Popup_DiagnosisHideLowScores = 2131428554;
			
			public const int Popup_DiagnosisOpenFile = 2131428550;
			
			public const int Popup_DiagnosisReset = 2131428552;
			
			public const int Popup_DiagnosisSaveFile = 2131428551;
			
			public const int Popup_DiagnosisToggleDescription = 2131428558;
			
			public const int Popup_DiagnosisUseStrictScoring = 2131428555;
			
			public const int Popup_DiagnosisUseWeights = 2131428556;
			
			public const int Popup_DiagnosisViewSelection = 2131428559;
			
			public const int Popup_DiseaseSymptoms = 2131428567;
			
			public const int Popup_Filters = 2131428563;
			
			public const int Popup_Notices = 2131428579;
			
			public const int Popup_PhotoAutoScroll = 2131428570;
			
			public const int Popup_PhotoChangeImageSize = 2131428574;
			
			public const int Popup_PhotoShowCaption = 2131428571;
			
			public const int Popup_PhotoShowPostmortemImages = 2131428572;
			
			public const int Popup_PhotoShowSymptomImages = 2131428573;
			
			public const int Popup_ReportBug = 2131428581;
			
			public const int Popup_Search = 2131428565;
			
			public const int Popup_SearchClear = 2131428582;
			
			public const int Popup_SearchHistory = 2131428583;
			
			public const int Popup_SearchSettings = 2131428584;
			
			public const int Popup_Settings = 2131428576;
			
			public const int Popup_SettingsReset = 2131428585;
			
			public const int Popup_SortAlphabetical = 2131428562;
			
			public const int Popup_SortCategorical = 2131428561;
			
			public const int Popup_Statistics = 2131428564;
			
			public const int Popup_Terms = 2131428580;
			
			public const int Popup_Tips = 2131428577;
			
			public const int ProgressBarSplash_Progress = 2131427755;
			
			public const int RadioButtonConsultAboutBird_MixedFlockNo = 2131427858;
			
			public const int RadioButtonConsultAboutBird_MixedFlockYes = 2131427857;
			
			public const int RadioButtonConsultAboutBird_MultiFlockNo = 2131427851;
			
			public const int RadioButtonConsultAboutBird_MultiFlockYes = 2131427850;
			
			public const int RadioButtonConsultAboutFarm_FeedCommercial = 2131427892;
			
			public const int RadioButtonConsultAboutFarm_FeedOther = 2131427893;
			
			public const int RadioButtonConsultAboutFarm_FeedSelfMade = 2131427891;
			
			public const int RadioButtonConsultAboutFarm_HousingCage = 2131427878;
			
			public const int RadioButtonConsultAboutFarm_HousingDeepLitter = 2131427877;
			
			public const int RadioButtonConsultAboutFarm_HousingFreeRange = 2131427876;
			
			public const int RadioButtonConsultAboutFarm_HousingOther = 2131427879;
			
			public const int RadioButtonConsultAboutFarm_WaterMunicipal = 2131427906;
			
			public const int RadioButtonConsultAboutFarm_WaterNature = 2131427905;
			
			public const int RadioButtonConsultAboutFarm_WaterOther = 2131427908;
			
			public const int RadioButtonConsultAboutFarm_WaterUnderground = 2131427907;
			
			public const int RadioButtonConsultAppearance_DepressionNo = 2131427947;
			
			public const int RadioButtonConsultAppearance_DepressionYes = 2131427946;
			
			public const int RadioButtonConsultAppearance_EmaciationNo = 2131427961;
			
			public const int RadioButtonConsultAppearance_EmaciationYes = 2131427960;
			
			public const int RadioButtonConsultAppearance_PoorGrowthNo = 2131427982;
			
			public const int RadioButtonConsultAppearance_PoorGrowthYes = 2131427981;
			
			public const int RadioButtonConsultAppearance_RuffledNo = 2131427968;
			
			public const int RadioButtonConsultAppearance_RuffledYes = 2131427967;
			
			public const int RadioButtonConsultAppearance_UnthriftyNo = 2131427975;
			
			public const int RadioButtonConsultAppearance_UnthriftyYes = 2131427974;
			
			public const int RadioButtonConsultAppearance_WeaknessNo = 2131427954;
			
			public const int RadioButtonConsultAppearance_WeaknessYes = 2131427953;
			
			public const int RadioButtonConsultBehaviour_AnorexiaNo = 2131427995;
			
			public const int RadioButtonConsultBehaviour_AnorexiaYes = 2131427994;
			
			public const int RadioButtonConsultBehaviour_HuddlingNo = 2131428009;
			
			public const int RadioButtonConsultBehaviour_HuddlingYes = 2131428008;
			
			public const int RadioButtonConsultBehaviour_LethargyNo = 2131428002;
			
			public const int RadioButtonConsultBehaviour_LethargyYes = 2131428001;
			
			public const int RadioButtonConsultMisc_DeathNo = 2131428131;
			
			public const int RadioButtonConsultMisc_DeathYes = 2131428130;
			
			public const int RadioButtonConsultMisc_DroppingsNo = 2131428143;
			
			public const int RadioButtonConsultMisc_DroppingsYes = 2131428142;
			
			public const int RadioButtonConsultMisc_FeatherLossNo = 2131428167;
			
			public const int RadioButtonConsultMisc_FeatherLossYes = 2131428166;
			
			public const int RadioButtonConsultMisc_NoSignNo = 2131428200;
			
			public const int RadioButtonConsultMisc_NoSignYes = 2131428199;
			
			public const int RadioButtonConsultMisc_SwellingsNo = 2131428155;
			
			public const int RadioButtonConsultMisc_SwellingsYes = 2131428154;
			
			public const int RadioButtonConsultMisc_ThirstNo = 2131428186;
			
			public const int RadioButtonConsultMisc_ThirstYes = 2131428185;
			
			public const int RadioButtonConsultMisc_VomitNo = 2131428193;
			
			public const int RadioButtonConsultMisc_VomitYes = 2131428192;
			
			public const int RadioButtonConsultMisc_WetLitterNo = 2131428179;
			
			public const int RadioButtonConsultMisc_WetLitterYes = 2131428178;
			
			public const int RadioButtonConsultSpecific_BeakNo = 2131428065;
			
			public const int RadioButtonConsultSpecific_BeakYes = 2131428064;
			
			public const int RadioButtonConsultSpecific_BehaviourNo = 2131428089;
			
			public const int RadioButtonConsultSpecific_BehaviourYes = 2131428088;
			
			public const int RadioButtonConsultSpecific_EyeNo = 2131428029;
			
			public const int RadioButtonConsultSpecific_EyeYes = 2131428028;
			
			public const int RadioButtonConsultSpecific_LegNo = 2131428053;
			
			public const int RadioButtonConsultSpecific_LegYes = 2131428052;
			
			public const int RadioButtonConsultSpecific_OtherNo = 2131428113;
			
			public const int RadioButtonConsultSpecific_OtherYes = 2131428112;
			
			public const int RadioButtonConsultSpecific_PerfNo = 2131428101;
			
			public const int RadioButtonConsultSpecific_PerfYes = 2131428100;
			
			public const int RadioButtonConsultSpecific_RespiratoryNo = 2131428077;
			
			public const int RadioButtonConsultSpecific_RespiratoryYes = 2131428076;
			
			public const int RadioButtonConsultSpecific_SkinNo = 2131428041;
			
			public const int RadioButtonConsultSpecific_SkinYes = 2131428040;
			
			public const int RadioGroupConsultAboutBird_MixedFlock = 2131427856;
			
			public const int RadioGroupConsultAboutBird_MultiFlock = 2131427849;
			
			public const int RadioGroupConsultAboutFarm_Feed = 2131427890;
			
			public const int RadioGroupConsultAboutFarm_Housing = 2131427875;
			
			public const int RadioGroupConsultAboutFarm_Water = 2131427904;
			
			public const int RadioGroupConsultAppearance_Depression = 2131427945;
			
			public const int RadioGroupConsultAppearance_Emaciation = 2131427959;
			
			public const int RadioGroupConsultAppearance_PoorGrowth = 2131427980;
			
			public const int RadioGroupConsultAppearance_Ruffled = 2131427966;
			
			public const int RadioGroupConsultAppearance_Unthrifty = 2131427973;
			
			public const int RadioGroupConsultAppearance_Weakness = 2131427952;
			
			public const int RadioGroupConsultBehaviour_Anorexia = 2131427993;
			
			public const int RadioGroupConsultBehaviour_Huddling = 2131428007;
			
			public const int RadioGroupConsultBehaviour_Lethargy = 2131428000;
			
			public const int RadioGroupConsultMisc_Death = 2131428129;
			
			public const int RadioGroupConsultMisc_Droppings = 2131428141;
			
			public const int RadioGroupConsultMisc_FeatherLoss = 2131428165;
			
			public const int RadioGroupConsultMisc_NoSign = 2131428198;
			
			public const int RadioGroupConsultMisc_Swellings = 2131428153;
			
			public const int RadioGroupConsultMisc_Thirst = 2131428184;
			
			public const int RadioGroupConsultMisc_Vomit = 2131428191;
			
			public const int RadioGroupConsultMisc_WetLitter = 2131428177;
			
			public const int RadioGroupConsultSpecific_Beak = 2131428063;
			
			public const int RadioGroupConsultSpecific_Behaviour = 2131428087;
			
			public const int RadioGroupConsultSpecific_Eye = 2131428027;
			
			public const int RadioGroupConsultSpecific_Leg = 2131428051;
			
			public const int RadioGroupConsultSpecific_Other = 2131428111;
			
			public const int RadioGroupConsultSpecific_Perf = 2131428099;
			
			public const int RadioGroupConsultSpecific_Respiratory = 2131428075;
			
			public const int RadioGroupConsultSpecific_Skin = 2131428039;
			
			public const int RelativeLayoutBiosecurity = 2131427521;
			
			public const int RelativeLayoutConsult = 2131427533;
			
			public const int RelativeLayoutDiagnosis = 2131427548;
			
			public const int RelativeLayoutHome = 2131427573;
			
			public const int RelativeLayoutPhotos = 2131428457;
			
			public const int RelativeLayoutSettings = 2131427640;
			
			public const int RelativeLayoutSymptoms = 2131427757;
			
			public const int ScrollView = 2131427355;
			
			public const int ScrollViewBiosecurity = 2131427769;
			
			public const int ScrollViewConsultBird = 2131427816;
			
			public const int ScrollViewConsultClassics = 2131427933;
			
			public const int ScrollViewConsultPhotos = 2131428206;
			
			public const int ScrollViewConsultSpecifics = 2131428015;
			
			public const int ScrollViewDiagnosis = 2131428288;
			
			public const int ScrollViewDisease = 2131428318;
			
			public const int ScrollViewTextDialog = 2131427453;
			
			public const int SpaceBiosecurityImages = 2131427783;
			
			public const int SpaceBiosecurityImages_TitleSpacer = 2131427774;
			
			public const int SpaceBiosecurityPoints_TitleSpacer = 2131427796;
			
			public const int SpaceBuyAdDialogButtons = 2131427349;
			
			public const int SpaceCheckItem_Indent = 2131427489;
			
			public const int SpaceCodeDialogButtons = 2131427370;
			
			public const int SpaceConsultAboutBird_AgeSpacer = 2131427833;
			
			public const int SpaceConsultAboutBird_FlockSpacer = 2131427840;
			
			public const int SpaceConsultAboutFarm_ButtonSpacer = 2131427931;
			
			public const int SpaceConsultAboutFarm_CountrySpacer = 2131427916;
			
			public const int SpaceConsultAboutFarm_WeatherSpacer = 2131427923;
			
			public const int SpaceConsultAd = 2131428248;
			
			public const int SpaceConsultBehaviour_ButtonSpacer = 2131428013;
			
			public const int SpaceConsultDescription_ButtonSpacer = 2131427814;
			
			public const int SpaceConsultMisc_ButtonSpacer = 2131428204;
			
			public const int SpaceConsultPhotos_ThumbsButtonSpacer = 2131428239;
			
			public const int SpaceDiagnosisMatch_TitleSpacer = 2131428307;
			
			public const int SpaceDiagnosisNoMatch_TitleSpacer = 2131428314;
			
			public const int SpaceDiagnosisScoring_ButtonSpacer = 2131428302;
			
			public const int SpaceDiseaseImages = 2131428335;
			
			public const int SpaceDiseaseImagesAd = 2131428339;
			
			public const int SpaceDiseaseImages_TitleSpacer = 2131428323;
			
			public const int SpaceDiseasePreventionAd = 2131428438;
			
			public const int SpaceDiseasePrevention_TitleSpacer = 2131428425;
			
			public const int SpaceDiseaseSeeAlso_TitleSpacer = 2131428443;
			
			public const int SpaceDiseaseSymptomsAd = 2131428396;
			
			public const int SpaceDiseaseSymptoms_ButtonSpacer = 2131428392;
			
			public const int SpaceDiseaseSymptoms_TitleSpacer = 2131428382;
			
			public const int SpaceDiseaseTreatmentAd = 2131428420;
			
			public const int SpaceDiseaseTreatment_TitleSpacer = 2131428407;
			
			public const int SpaceExpandHeader_Indent = 2131427479;
			
			public const int SpaceFlipContent_ButtonSpacer = 2131427392;
			
			public const int SpaceListDialog_Buttons = 2131427402;
			
			public const int SpaceRegisterDialogButtons = 2131427440;
			
			public const int SpaceSearchSample_Spacer = 2131428466;
			
			public const int SpaceSearch_ButtonSpacer = 2131427633;
			
			public const int SpaceSplash_Spacer = 2131427753;
			
			public const int SpaceSymptomAppliesTo_TitleSpacer = 2131428521;
			
			public const int SpaceSymptomAttributes_ButtonSpacer = 2131428516;
			
			public const int SpaceSymptomAttributes_TitleSpacer = 2131428509;
			
			public const int SpaceSymptomImages = 2131428497;
			
			public const int SpaceSymptomImages_TitleSpacer = 2131428488;
			
			public const int SpaceTermsOfUseButtons = 2131427448;
			
			public const int SpaceTextDialog_ButtonSpacer = 2131427459;
			
			public const int SpaceTip_Controls = 2131428540;
			
			public const int SpinnerSettings_AdvancedConnectSpinner = 2131427721;
			
			public const int SpinnerSettings_AdvancedMemorySpinner = 2131427715;
			
			public const int SpinnerSettings_AnimateDelaySpinner = 2131427694;
			
			public const int SpinnerSettings_GeneralSortingSpinner = 2131427662;
			
			public const int SpinnerSettings_GeneralTextSizeSpinner = 2131427652;
			
			public const int SpinnerSettings_ImagesSizeSpinner = 2131427682;
			
			public const int TableLayout = 2131427356;
			
			public const int TableLayoutBiosecurity = 2131427770;
			
			public const int TableLayoutConsultBird = 2131427817;
			
			public const int TableLayoutConsultClassics = 2131427934;
			
			public const int TableLayoutConsultPhotos = 2131428207;
			
			public const int TableLayoutConsultSpecifics = 2131428016;
			
			public const int TableLayoutDiagnosis = 2131428289;
			
			public const int TableLayoutDisease = 2131428319;
			
			public const int TableLayoutTextDialog = 2131427454;
			
			public const int TextViewBiosecurityDescription_Body = 2131427789;
			
			public const int TextViewBiosecurityDescription_Title = 2131427786;
			
			public const int TextViewBiosecurityDescription_ToggleButton = 2131427792;
			
			public const int TextViewBiosecurityImages_Counter = 2131427775;
			
			public const int TextViewBiosecurityImages_Title = 2131427773;
			
			public const int TextViewBiosecurityPoints_Body = 2131427800;
			
			public const int TextViewBiosecurityPoints_Counter = 2131427797;
			
			public const int TextViewBiosecurityPoints_Title = 2131427795;
			
			public const int TextViewBiosecurityPoints_ToggleButton = 2131427803;
			
			public const int TextViewBiosecurity_ActionBarTitle = 2131427525;
			
			public const int TextViewBulletButton_Bullet = 2131427463;
			
			public const int TextViewBulletButton_Item = 2131427464;
			
			public const int TextViewBulletItem_Bullet = 2131427466;
			
			public const int TextViewBulletItem_Item = 2131427467;
			
			public const int TextViewBuyAdDialog_BuyButton = 2131427350;
			
			public const int TextViewBuyAdDialog_Info1 = 2131427343;
			
			public const int TextViewBuyAdDialog_Info2 = 2131427344;
			
			public const int TextViewBuyAdDialog_Subtitle = 2131427340;
			
			public const int TextViewBuyAdDialog_Title = 2131427339;
			
			public const int TextViewBuyAdDialog_TrialButton = 2131427348;
			
			public const int TextViewCheckItem_Subtitle = 2131427495;
			
			public const int TextViewCheckItem_Title = 2131427494;
			
			public const int TextViewCodeDialog_ApplyButton = 2131427367;
			
			public const int TextViewCodeDialog_CloseButton = 2131427371;
			
			public const int TextViewCodeDialog_HeaderTitle = 2131427359;
			
			public const int TextViewCodeDialog_Subtitle = 2131427353;
			
			public const int TextViewCodeDialog_Title = 2131427352;
			
			public const int TextViewConsultAboutBird_AgeTitle = 2131427832;
			
			public const int TextViewConsultAboutBird_FlockTitle = 2131427839;
			
			public const int TextViewConsultAboutBird_MixedFlockDetails = 2131427860;
			
			public const int TextViewConsultAboutBird_MixedFlockQuestion = 2131427854;
			
			public const int TextViewConsultAboutBird_MultiFlockQuestion = 2131427847;
			
			public const int TextViewConsultAboutBird_Subtitle = 2131427822;
			
			public const int TextViewConsultAboutBird_Title = 2131427820;
			
			public const int TextViewConsultAboutBird_TypeTitle = 2131427825;
			
			public const int TextViewConsultAboutFarm_ContinueButton = 2131427932;
			
			public const int TextViewConsultAboutFarm_CountryTitle = 2131427915;
			
			public const int TextViewConsultAboutFarm_Feed = 2131427887;
			
			public const int TextViewConsultAboutFarm_Housing = 2131427872;
			
			public const int TextViewConsultAboutFarm_Subtitle = 2131427868;
			
			public const int TextViewConsultAboutFarm_Title = 2131427866;
			
			public const int TextViewConsultAboutFarm_Water = 2131427901;
			
			public const int TextViewConsultAboutFarm_WeatherTitle = 2131427922;
			
			public const int TextViewConsultAd_Body = 2131428245;
			
			public const int TextViewConsultAd_SkipButton = 2131428249;
			
			public const int TextViewConsultAd_TryButton = 2131428247;
			
			public const int TextViewConsultAppearance_DepressionQuestion = 2131427943;
			
			public const int TextViewConsultAppearance_EmaciationQuestion = 2131427957;
			
			public const int TextViewConsultAppearance_PoorGrowthQuestion = 2131427978;
			
			public const int TextViewConsultAppearance_RuffledQuestion = 2131427964;
			
			public const int TextViewConsultAppearance_Subtitle = 2131427939;
			
			public const int TextViewConsultAppearance_Title = 2131427937;
			
			public const int TextViewConsultAppearance_UnthriftyQuestion = 2131427971;
			
			public const int TextViewConsultAppearance_WeaknessQuestion = 2131427950;
			
			public const int TextViewConsultBehaviour_AnorexiaQuestion = 2131427991;
			
			public const int TextViewConsultBehaviour_ContinueButton = 2131428014;
			
			public const int TextViewConsultBehaviour_HuddlingQuestion = 2131428005;
			
			public const int TextViewConsultBehaviour_LethargyQuestion = 2131427998;
			
			public const int TextViewConsultBehaviour_Subtitle = 2131427987;
			
			public const int TextViewConsultBehaviour_Title = 2131427985;
			
			public const int TextViewConsultDescription_ContinueButton = 2131427815;
			
			public const int TextViewConsultDescription_Subtitle = 2131427808;
			
			public const int TextViewConsultDescription_Title = 2131427806;
			
			public const int TextViewConsultEndSender_EmailTitle = 2131428266;
			
			public const int TextViewConsultEndSender_NameTitle = 2131428260;
			
			public const int TextViewConsultEndSender_PhoneTitle = 2131428272;
			
			public const int TextViewConsultEndSender_PostButtonText = 2131428279;
			
			public const int TextViewConsultEndSender_PostNotice = 2131428280;
			
			public const int TextViewConsultEndSender_Subtitle = 2131428257;
			
			public const int TextViewConsultEndSender_Title = 2131428255;
			
			public const int TextViewConsultEnd_Subtitle = 2131428252;
			
			public const int TextViewConsultEnd_Title = 2131428251;
			
			public const int TextViewConsultHeader_Steps = 2131427545;
			
			public const int TextViewConsultHeader_Subtitle = 2131427544;
			
			public const int TextViewConsultHeader_Title = 2131427541;
			
			public const int TextViewConsultIntro_StartButtonText = 2131428287;
			
			public const int TextViewConsultIntro_Subtitle1 = 2131428283;
			
			public const int TextViewConsultIntro_Subtitle2 = 2131428284;
			
			public const int TextViewConsultIntro_Title = 2131428282;
			
			public const int TextViewConsultMisc_ContinueButton = 2131428205;
			
			public const int TextViewConsultMisc_DeathDetails = 2131428133;
			
			public const int TextViewConsultMisc_DeathQuestion = 2131428127;
			
			public const int TextViewConsultMisc_DroppingsDetails = 2131428145;
			
			public const int TextViewConsultMisc_DroppingsQuestion = 2131428139;
			
			public const int TextViewConsultMisc_FeatherLossDetails = 2131428169;
			
			public const int TextViewConsultMisc_FeatherLossQuestion = 2131428163;
			
			public const int TextViewConsultMisc_NoSignQuestion = 2131428196;
			
			public const int TextViewConsultMisc_Subtitle = 2131428123;
			
			public const int TextViewConsultMisc_SwellingsDetails = 2131428157;
			
			public const int TextViewConsultMisc_SwellingsQuestion = 2131428151;
			
			public const int TextViewConsultMisc_ThirstQuestion = 2131428182;
			
			public const int TextViewConsultMisc_Title = 2131428121;
			
			public const int TextViewConsultMisc_VomitQuestion = 2131428189;
			
			public const int TextViewConsultMisc_WetLitterQuestion = 2131428175;
			
			public const int TextViewConsultPhotos_PreviewAlert = 2131428210;
			
			public const int TextViewConsultPhotos_ThumbsContinueButton = 2131428240;
			
			public const int TextViewConsultPhotos_ThumbsSubtitle = 2131428221;
			
			public const int TextViewConsultPhotos_ThumbsTitle = 2131428219;
			
			public const int TextViewConsultSpecific_BeakDetails = 2131428067;
			
			public const int TextViewConsultSpecific_BeakQuestion = 2131428061;
			
			public const int TextViewConsultSpecific_BehaviourDetails = 2131428091;
			
			public const int TextViewConsultSpecific_BehaviourQuestion = 2131428085;
			
			public const int TextViewConsultSpecific_EyeDetails = 2131428031;
			
			public const int TextViewConsultSpecific_EyeQuestion = 2131428025;
			
			public const int TextViewConsultSpecific_LegDetails = 2131428055;
			
			public const int TextViewConsultSpecific_LegQuestion = 2131428049;
			
			public const int TextViewConsultSpecific_OtherDetails = 2131428115;
			
			public const int TextViewConsultSpecific_OtherQuestion = 2131428109;
			
			public const int TextViewConsultSpecific_PerfDetails = 2131428103;
			
			public const int TextViewConsultSpecific_PerfQuestion = 2131428097;
			
			public const int TextViewConsultSpecific_RespiratoryDetails = 2131428079;
			
			public const int TextViewConsultSpecific_RespiratoryQuestion = 2131428073;
			
			public const int TextViewConsultSpecific_SkinDetails = 2131428043;
			
			public const int TextViewConsultSpecific_SkinQuestion = 2131428037;
			
			public const int TextViewConsultSpecific_Subtitle = 2131428021;
			
			public const int TextViewConsultSpecific_Title = 2131428019;
			
			public const int TextViewConsult_ActionBarTitle = 2131427537;
			
			public const int TextViewContentDialog_Subtitle = 2131427375;
			
			public const int TextViewContentDialog_Title = 2131427373;
			
			public const int TextViewDiagnosisMatch_Counter = 2131428308;
			
			public const int TextViewDiagnosisMatch_Title = 2131428306;
			
			public const int TextViewDiagnosisNoMatch_Counter = 2131428315;
			
			public const int TextViewDiagnosisNoMatch_Title = 2131428313;
			
			public const int TextViewDiagnosisResult_Position = 2131427474;
			
			public const int TextViewDiagnosisResult_Score = 2131427473;
			
			public const int TextViewDiagnosisResult_Subtitle = 2131427471;
			
			public const int TextViewDiagnosisResult_Title = 2131427470;
			
			public const int TextViewDiagnosisScoring_DiseaseButton = 2131428303;
			
			public const int TextViewDiagnosisScoring_Percent = 2131428297;
			
			public const int TextViewDiagnosisScoring_Position = 2131428298;
			
			public const int TextViewDiagnosisScoring_Score = 2131428296;
			
			public const int TextViewDiagnosisScoring_SelectionButton = 2131428301;
			
			public const int TextViewDiagnosisScoring_Subtitle = 2131428292;
			
			public const int TextViewDiagnosisScoring_Title = 2131428291;
			
			public const int TextViewDiagnosis_ActionBarSubtitle = 2131427554;
			
			public const int TextViewDiagnosis_ActionBarTitle = 2131427553;
			
			public const int TextViewDiagnosis_ResultAlert = 2131427570;
			
			public const int TextViewDiagnosis_ResultsTitle = 2131427565;
			
			public const int TextViewDiagnosis_Status = 2131427572;
			
			public const int TextViewDiagnosis_SymptomsTitle = 2131427560;
			
			public const int TextViewDiseaseAd1_RemoveAdButton = 2131428370;
			
			public const int TextViewDiseaseAd2_RemoveAdButton = 2131428403;
			
			public const int TextViewDiseaseAd3_RemoveAdButton = 2131428456;
			
			public const int TextViewDiseaseDescription_Body = 2131428375;
			
			public const int TextViewDiseaseDescription_Title = 2131428372;
			
			public const int TextViewDiseaseDescription_ToggleButton = 2131428378;
			
			public const int TextViewDiseaseImages_AdTitle = 2131428328;
			
			public const int TextViewDiseaseImages_AdTrialButton = 2131428338;
			
			public const int TextViewDiseaseImages_Counter = 2131428324;
			
			public const int TextViewDiseaseImages_Title = 2131428322;
			
			public const int TextViewDiseasePrevention_AdTitle = 2131428430;
			
			public const int TextViewDiseasePrevention_AdTrialButton = 2131428437;
			
			public const int TextViewDiseasePrevention_Body = 2131428432;
			
			public const int TextViewDiseasePrevention_Counter = 2131428426;
			
			public const int TextViewDiseasePrevention_Title = 2131428424;
			
			public const int TextViewDiseasePrevention_ToggleButton = 2131428435;
			
			public const int TextViewDiseaseSeeAlso_Counter = 2131428444;
			
			public const int TextViewDiseaseSeeAlso_Title = 2131428442;
			
			public const int TextViewDiseaseSeeAlso_ToggleButton = 2131428450;
			
			public const int TextViewDiseaseSummary_AffectsTitle = 2131428348;
			
			public const int TextViewDiseaseSummary_AffectsValue = 2131428352;
			
			public const int TextViewDiseaseSummary_AgeTitle = 2131428349;
			
			public const int TextViewDiseaseSummary_AgeValue = 2131428353;
			
			public const int TextViewDiseaseSummary_CategoryTitle = 2131428346;
			
			public const int TextViewDiseaseSummary_CategoryValue = 2131428350;
			
			public const int TextViewDiseaseSummary_DistributionTitle = 2131428347;
			
			public const int TextViewDiseaseSummary_DistributionValue = 2131428351;
			
			public const int TextViewDiseaseSummary_MorbidityTitle = 2131428356;
			
			public const int TextViewDiseaseSummary_MorbidityValue = 2131428357;
			
			public const int TextViewDiseaseSummary_MortalityTitle = 2131428358;
			
			public const int TextViewDiseaseSummary_MortalityValue = 2131428359;
			
			public const int TextViewDiseaseSummary_SpecialNoteTitle = 2131428360;
			
			public const int TextViewDiseaseSummary_SpecialNoteValue = 2131428361;
			
			public const int TextViewDiseaseSummary_Title = 2131428342;
			
			public const int TextViewDiseaseSummary_ToggleButton = 2131428364;
			
			public const int TextViewDiseaseSymptoms_AdTitle = 2131428387;
			
			public const int TextViewDiseaseSymptoms_AdTrialButton = 2131428395;
			
			public const int TextViewDiseaseSymptoms_Counter = 2131428383;
			
			public const int TextViewDiseaseSymptoms_DetailsButton = 2131428391;
			
			public const int TextViewDiseaseSymptoms_Title = 2131428381;
			
			public const int TextViewDiseaseSymptoms_ToggleButton = 2131428393;
			
			public const int TextViewDiseaseTreatment_AdTitle = 2131428412;
			
			public const int TextViewDiseaseTreatment_AdTrialButton = 2131428419;
			
			public const int TextViewDiseaseTreatment_Body = 2131428414;
			
			public const int TextViewDiseaseTreatment_Counter = 2131428408;
			
			public const int TextViewDiseaseTreatment_Title = 2131428406;
			
			public const int TextViewDiseaseTreatment_ToggleButton = 2131428417;
			
			public const int TextViewExpandHeader_Subtitle1 = 2131427483;
			
			public const int TextViewExpandHeader_Subtitle2 = 2131427484;
			
			public const int TextViewExpandHeader_Title = 2131427481;
			
			public const int TextViewFlipContent_CancelButton = 2131427393;
			
			public const int TextViewFlipContent_Counter = 2131427385;
			
			public const int TextViewFlipContent_NeutralButton = 2131427391;
			
			public const int TextViewFlipContent_OKButton = 2131427394;
			
			public const int TextViewFlipContent_Subtitle = 2131427380;
			
			public const int TextViewFlipContent_Title = 2131427379;
			
			public const int TextViewHome_ActionBarTitle = 2131427577;
			
			public const int TextViewHome_DiseaseHeaderName = 2131427587;
			
			public const int TextViewHome_DiseaseHeaderOtherNames = 2131427589;
			
			public const int TextViewHome_FilterAlert = 2131427612;
			
			public const int TextViewListDialog_CancelButton = 2131427403;
			
			public const int TextViewListDialog_NeutralButton = 2131427401;
			
			public const int TextViewListDialog_OKButton = 2131427404;
			
			public const int TextViewListDialog_Subtitle = 2131427397;
			
			public const int TextViewListDialog_Title = 2131427396;
			
			public const int TextViewPhotos_Caption = 2131428459;
			
			public const int TextViewRegisterDialog_EmailTitle = 2131427421;
			
			public const int TextViewRegisterDialog_HeaderTitle = 2131427411;
			
			public const int TextViewRegisterDialog_LocationTitle = 2131427433;
			
			public const int TextViewRegisterDialog_NameTitle = 2131427415;
			
			public const int TextViewRegisterDialog_PhoneTitle = 2131427427;
			
			public const int TextViewRegisterDialog_RegisterButton = 2131427441;
			
			public const int TextViewRegisterDialog_Subtitle = 2131427407;
			
			public const int TextViewRegisterDialog_Title = 2131427406;
			
			public const int TextViewSearchSample_Description = 2131428465;
			
			public const int TextViewSearchSample_Preview = 2131428469;
			
			public const int TextViewSearchSample_Source = 2131428463;
			
			public const int TextViewSearchSample_WordCount = 2131428467;
			
			public const int TextViewSearch_Alert = 2131427639;
			
			public const int TextViewSearch_Options = 2131427628;
			
			public const int TextViewSearch_ResultCount = 2131427638;
			
			public const int TextViewSearch_Where = 2131427623;
			
			public const int TextViewSettings_ActionBarTitle = 2131427644;
			
			public const int TextViewSettings_AdvancedConnectSubtitle = 2131427722;
			
			public const int TextViewSettings_AdvancedConnectTitle = 2131427720;
			
			public const int TextViewSettings_AdvancedHeader = 2131427711;
			
			public const int TextViewSettings_AdvancedMemorySubtitle = 2131427716;
			
			public const int TextViewSettings_AdvancedMemoryTitle = 2131427714;
			
			public const int TextViewSettings_AnimateDelayTitle = 2131427693;
			
			public const int TextViewSettings_AnimateEnabledTitle = 2131427688;
			
			public const int TextViewSettings_AnimateHeader = 2131427685;
			
			public const int TextViewSettings_DiagnosisHeader = 2131427697;
			
			public const int TextViewSettings_DiagnosisStrictSubtitle = 2131427708;
			
			public const int TextViewSettings_DiagnosisStrictTitle = 2131427706;
			
			public const int TextViewSettings_DiagnosisWeightSubtitle = 2131427702;
			
			public const int TextViewSettings_DiagnosisWeightTitle = 2131427700;
			
			public const int TextViewSettings_GeneralClearHistoryButton = 2131427665;
			
			public const int TextViewSettings_GeneralHeader = 2131427648;
			
			public const int TextViewSettings_GeneralSortingTitle = 2131427661;
			
			public const int TextViewSettings_GeneralTextSizeTitle = 2131427651;
			
			public const int TextViewSettings_GeneralTipsTitle = 2131427656;
			
			public const int TextViewSettings_ImagesCaptionTitle = 2131427676;
			
			public const int TextViewSettings_ImagesHeader = 2131427668;
			
			public const int TextViewSettings_ImagesShowTitle = 2131427671;
			
			public const int TextViewSettings_ImagesSizeTitle = 2131427681;
			
			public const int TextViewSettings_UserEmailTitle = 2131427737;
			
			public const int TextViewSettings_UserHeader = 2131427725;
			
			public const int TextViewSettings_UserIDTitle = 2131427727;
			
			public const int TextViewSettings_UserLocationTitle = 2131427744;
			
			public const int TextViewSettings_UserNameTitle = 2131427733;
			
			public const int TextViewSettings_UserPhoneTitle = 2131427740;
			
			public const int TextViewSplash_AppName = 2131427751;
			
			public const int TextViewSplash_AppResgistered = 2131427752;
			
			public const int TextViewSplash_Progress = 2131427756;
			
			public const int TextViewSymptomAppliesTo_Counter = 2131428522;
			
			public const int TextViewSymptomAppliesTo_Title = 2131428520;
			
			public const int TextViewSymptomAttributes_Counter = 2131428510;
			
			public const int TextViewSymptomAttributes_DetailsButton = 2131428515;
			
			public const int TextViewSymptomAttributes_Title = 2131428508;
			
			public const int TextViewSymptomAttributes_ToggleButton = 2131428517;
			
			public const int TextViewSymptomDescription_Body = 2131428502;
			
			public const int TextViewSymptomDescription_Title = 2131428500;
			
			public const int TextViewSymptomDescription_ToggleButton = 2131428505;
			
			public const int TextViewSymptomImages_Counter = 2131428489;
			
			public const int TextViewSymptomImages_Title = 2131428487;
			
			public const int TextViewSymptomNote1_Details = 2131428484;
			
			public const int TextViewSymptomNote1_Heading = 2131428483;
			
			public const int TextViewSymptomNote_Details = 2131428478;
			
			public const int TextViewSymptomNote_Subtitle = 2131428474;
			
			public const int TextViewSymptomNote_Title = 2131428473;
			
			public const int TextViewSymptomsAppliesTo_ToggleButton = 2131428526;
			
			public const int TextViewSymptoms_ActionBarTitle = 2131427761;
			
			public const int TextViewTab_Name = 2131428527;
			
			public const int TextViewTermsDialog_Body = 2131427446;
			
			public const int TextViewTermsDialog_OKButton = 2131427449;
			
			public const int TextViewTermsDialog_Subtitle = 2131427444;
			
			public const int TextViewTermsDialog_Title = 2131427443;
			
			public const int TextViewTextDialog_CancelButton = 2131427460;
			
			public const int TextViewTextDialog_Message = 2131427455;
			
			public const int TextViewTextDialog_NeutralButton = 2131427458;
			
			public const int TextViewTextDialog_OKButton = 2131427461;
			
			public const int TextViewTextDialog_Title = 2131427451;
			
			public const int TextViewTip_Body = 2131428537;
			
			public const int TextViewTip_Header = 2131428534;
			
			public const int action0 = 2131427504;
			
			public const int action_container = 2131427501;
			
			public const int action_divider = 2131427508;
			
			public const int action_image = 2131427502;
			
			public const int action_text = 2131427503;
			
			public const int actions = 2131427518;
			
			public const int adView1 = 2131428367;
			
			public const int adView2 = 2131428400;
			
			public const int adView3 = 2131428453;
			
			public const int async = 2131427333;
			
			public const int blocking = 2131427334;
			
			public const int cancel_action = 2131427505;
			
			public const int chronometer = 2131427513;
			
			public const int end_padder = 2131427520;
			
			public const int forever = 2131427335;
			
			public const int icon = 2131427515;
			
			public const int icon_group = 2131427519;
			
			public const int info = 2131427514;
			
			public const int italic = 2131427336;
			
			public const int line1 = 2131427328;
			
			public const int line3 = 2131427329;
			
			public const int media_actions = 2131427507;
			
			public const int normal = 2131427337;
			
			public const int notification_background = 2131427517;
			
			public const int notification_main_column = 2131427510;
			
			public const int notification_main_column_container = 2131427509;
			
			public const int right_icon = 2131427516;
			
			public const int right_side = 2131427511;
			
			public const int status_bar_latest_event_content = 2131427506;
			
			public const int text = 2131427330;
			
			public const int text2 = 2131427331;
			
			public const int time = 2131427512;
			
			public const int title = 2131427332;
			
			public const int AboutBirds_Age_Edit = 2131886080;
			
			public const int AboutBirds_Age_Info = 2131886081;
			
			public const int AboutBirds_BirdType_Edit = 2131886082;
			
			public const int AboutBirds_BirdType_Info = 2131886083;
			
			public const int AboutBirds_Body = 2131886084;
			
			public const int AboutBirds_FlockSize_Edit = 2131886085;
			
			public const int AboutBirds_FlockSize_Info = 2131886086;
			
			public const int AboutBirds_Footer_Continue = 2131886087;
			
			public const int AboutBirds_Footer_Help = 2131886088;
			
			public const int AboutBirds_Header_Help = 2131886089;
			
			public const int AboutBirds_MixedFlock_Group = 2131886848;
			
			public const int AboutBirds_MixedFlock_No = 2131886090;
			
			public const int AboutBirds_MixedFlock_Yes = 2131886091;
			
			public const int AboutBirds_MixedFlockDetails_Body = 2131886092;
			
			public const int AboutBirds_MixedFlockDetails_Edit = 2131886093;
			
			public const int AboutBirds_MultiAge_Group = 2131886849;
			
			public const int AboutBirds_MultiAge_No = 2131886094;
			
			public const int AboutBirds_MultiAge_Yes = 2131886095;
			
			public const int AboutFarm_Country_Edit = 2131886096;
			
			public const int AboutFarm_Country_Info = 2131886097;
			
			public const int AboutFarm_Food_Commercial = 2131886098;
			
			public const int AboutFarm_Food_Group = 2131886850;
			
			public const int AboutFarm_Food_Other = 2131886099;
			
			public const int AboutFarm_Food_Other_Body = 2131886851;
			
			public const int AboutFarm_Food_Other_Edit = 2131886100;
			
			public const int AboutFarm_Food_Other_Info = 2131886101;
			
			public const int AboutFarm_Food_SelfMilled = 2131886102;
			
			public const int AboutFarm_Header_Help = 2131886103;
			
			public const int AboutFarm_Housing_Cage = 2131886104;
			
			public const int AboutFarm_Housing_DeepLitter = 2131886105;
			
			public const int AboutFarm_Housing_FreeRange = 2131886106;
			
			public const int AboutFarm_Housing_Group = 2131886852;
			
			public const int AboutFarm_Housing_Other = 2131886107;
			
			public const int AboutFarm_Housing_Other_Body = 2131886853;
			
			public const int AboutFarm_Housing_Other_Edit = 2131886108;
			
			public const int AboutFarm_Housing_Other_Info = 2131886109;
			
			public const int AboutFarm_Water_Group = 2131886854;
			
			public const int AboutFarm_Water_Natural = 2131886110;
			
			public const int AboutFarm_Water_Other = 2131886111;
			
			public const int AboutFarm_Water_Other_Body = 2131886855;
			
			public const int AboutFarm_Water_Other_Edit = 2131886112;
			
			public const int AboutFarm_Water_Other_Info = 2131886113;
			
			public const int AboutFarm_Water_Public = 2131886114;
			
			public const int AboutFarm_Water_Underground = 2131886115;
			
			public const int AboutFarm_Weather_Edit = 2131886116;
			
			public const int AboutFarm_Weather_Info = 2131886117;
			
			public const int ActionBarLogo = 2131886118;
			
			public const int ActionBarMenuOption_Delete = 2131886119;
			
			public const int ActionBarMenuOption_History = 2131886120;
			
			public const int ActionBarMenuOption_Reset = 2131886121;
			
			public const int ActionBarMoreButton = 2131886122;
			
			public const int ActionBarOptionsButton = 2131886123;
			
			public const int ActionBarSubtitle = 2131886124;
			
			public const int ActionBarTitle = 2131886125;
			
			public const int ActionBarView = 2131886126;
			
			public const int AddPhoto_Continue = 2131886127;
			
			public const int AddPhoto_FlipLine_Pic1 = 2131886128;
			
			public const int AddPhoto_FlipLine_Pic10 = 2131886129;
			
			public const int AddPhoto_FlipLine_Pic2 = 2131886130;
			
			public const int AddPhoto_FlipLine_Pic3 = 2131886131;
			
			public const int AddPhoto_FlipLine_Pic4 = 2131886132;
			
			public const int AddPhoto_FlipLine_Pic5 = 2131886133;
			
			public const int AddPhoto_FlipLine_Pic6 = 2131886134;
			
			public const int AddPhoto_FlipLine_Pic7 = 2131886135;
			
			public const int AddPhoto_FlipLine_Pic8 = 2131886136;
			
			public const int AddPhoto_FlipLine_Pic9 = 2131886137;
			
			public const int AddPhoto_From_Camera = 2131886138;
			
			public const int AddPhoto_From_Gallery = 2131886139;
			
			public const int AddPhoto_Header_Help = 2131886140;
			
			public const int AddPhotos_Main = 2131886141;
			
			public const int AddPhotosFlipper_Body = 2131886142;
			
			public const int AddPhotosFlipper_Body_Flipper = 2131886143;
			
			public const int AddPhotosFlipper_FootNote = 2131886144;
			
			public const int AddPhotosFlipper_Fullscreen = 2131886145;
			
			public const int AddPhotosFlipper_Options = 2131886146;
			
			public const int AddPhotosFlipper_PhotoNote_Edit = 2131886147;
			
			public const int adGetPremium = 2131886148;
			
			public const int adGetTrial = 2131886149;
			
			public const int advert_cap = 2131886150;
			
			public const int advert_close = 2131886151;
			
			public const int advert_nothanks = 2131886152;
			
			public const int advert_yes = 2131886153;
			
			public const int AppliesToContainer = 2131886154;
			
			public const int AppliesToLabel = 2131886155;
			
			public const int AppliesToListView = 2131886156;
			
			public const int AttributeCount = 2131886157;
			
			public const int AttributeName = 2132181248;
			
			public const int AttributesCon = 2131886159;
			
			public const int AttributesLabel = 2131886160;
			
			public const int BiosecurityTopic_BulletPoint_Placeholder = 2131886161;
			
			public const int BiosecurityTopic_BulletPointCounter = 2131886162;
			
			public const int BiosecurityTopic_BulletPoints_Placeholder = 2131886163;
			
			public const int BiosecurityTopic_Description_Placeholder = 2131886164;
			
			public const int BiosecurityTopic_Description_View = 2131886165;
			
			public const int BiosecurityTopic_Fullscreen_View = 2131886166;
			
			public const int BiosecurityTopic_ImageCount_View = 2131886167;
			
			public const int BiosecurityTopic_ImageOptions_View = 2131886168;
			
			public const int BiosecurityTopic_Images_Flipper = 2131886169;
			
			public const int BiosecurityTopic_Images_Placeholder = 2131886170;
			
			public const int BiosecurityTopic_ImageSource_View = 2131886171;
			
			public const int BiosecurityTopic_PlaceholderView = 2131886172;
			
			public const int BiosecurityTopic_ScrollView = 2131886173;
			
			public const int BiosecurityTopic_SubTopic_Title = 2131886174;
			
			public const int BiosecurityTopic_ViewBulletPoints_Button = 2131886175;
			
			public const int BiosecurityTopic_ViewDescription_Button = 2131886176;
			
			public const int btnAccountTip = 2131886177;
			
			public const int btnEmailTip = 2131886178;
			
			public const int btnHideSettings = 2131886179;
			
			public const int btnLocationTip = 2131886180;
			
			public const int btnMainMenu = 2131886181;
			
			public const int btnNameTip = 2131886182;
			
			public const int btnPhoneTip = 2131886183;
			
			public const int btnSave = 2131886184;
			
			public const int btnSearchButton = 2131886185;
			
			public const int btnSearchTip = 2131886186;
			
			public const int btnSymptomAttributeInfo = 2131886187;
			
			public const int ButtonApproved2 = 2131886188;
			
			public const int buttonClearResults = 2131886189;
			
			public const int ButtonFullView1 = 2131886190;
			
			public const int buttonHomeOptions = 2131886191;
			
			public const int ButtonMore = 2131886192;
			
			public const int ButtonNotes = 2131886193;
			
			public const int CausativeListView = 2131886194;
			
			public const int ChangeImageSize = 2131886195;
			
			public const int checkbox_Settings_AnimateImages = 2131886196;
			
			public const int checkbox_Settings_ShowCaptions = 2131886197;
			
			public const int checkbox_Settings_ShowImages = 2131886198;
			
			public const int checkbox_Settings_ShowTips = 2131886199;
			
			public const int checkbox_Settings_UseStrictScoring = 2131886200;
			
			public const int checkbox_Settings_UseWeights = 2131886201;
			
			public const int chkSettingMatchCase = 2131886202;
			
			public const int chkSettingMatchWord = 2131886203;
			
			public const int chkSettingSearchBiosecurity = 2131886204;
			
			public const int chkSettingSearchDiseases = 2131886205;
			
			public const int chkSettingSearchSymptoms = 2131886206;
			
			public const int ClassicalSigns_Anorexia_Group = 2131886856;
			
			public const int ClassicalSigns_Anorexia_Info = 2131886207;
			
			public const int ClassicalSigns_Anorexia_No = 2131886208;
			
			public const int ClassicalSigns_Anorexia_Yes = 2131886209;
			
			public const int ClassicalSigns_Body = 2131886210;
			
			public const int ClassicalSigns_Depression_Group = 2131886857;
			
			public const int ClassicalSigns_Depression_Info = 2131886211;
			
			public const int ClassicalSigns_Depression_No = 2131886212;
			
			public const int ClassicalSigns_Depression_Yes = 2131886213;
			
			public const int ClassicalSigns_Emaciation_Group = 2131886858;
			
			public const int ClassicalSigns_Emaciation_Info = 2131886214;
			
			public const int ClassicalSigns_Emaciation_No = 2131886215;
			
			public const int ClassicalSigns_Emaciation_Yes = 2131886216;
			
			public const int ClassicalSigns_Footer_Continue = 2131886217;
			
			public const int ClassicalSigns_Footer_Help = 2131886218;
			
			public const int ClassicalSigns_Growth_Info = 2131886219;
			
			public const int ClassicalSigns_Header_Help = 2131886220;
			
			public const int ClassicalSigns_Header_Help_B = 2131886221;
			
			public const int ClassicalSigns_Huddling_Group = 2131886859;
			
			public const int ClassicalSigns_Huddling_Info = 2131886222;
			
			public const int ClassicalSigns_Huddling_No = 2131886223;
			
			public const int ClassicalSigns_Huddling_Yes = 2131886224;
			
			public const int ClassicalSigns_Lethargy_Group = 2131886860;
			
			public const int ClassicalSigns_Lethargy_Info = 2131886225;
			
			public const int ClassicalSigns_Lethargy_No = 2131886226;
			
			public const int ClassicalSigns_Lethargy_Yes = 2131886227;
			
			public const int ClassicalSigns_PoorGrowth_Group = 2131886861;
			
			public const int ClassicalSigns_PoorGrowth_No = 2131886228;
			
			public const int ClassicalSigns_PoorGrowth_Yes = 2131886229;
			
			public const int ClassicalSigns_RuffledFeathers_Group = 2131886862;
			
			public const int ClassicalSigns_RuffledFeathers_Info = 2131886230;
			
			public const int ClassicalSigns_RuffledFeathers_No = 2131886231;
			
			public const int ClassicalSigns_RuffledFeathers_Yes = 2131886232;
			
			public const int ClassicalSigns_Unthrifty_Group = 2131886863;
			
			public const int ClassicalSigns_Unthrifty_Info = 2131886233;
			
			public const int ClassicalSigns_Unthrifty_No = 2131886234;
			
			public const int ClassicalSigns_Unthrifty_Yes = 2131886235;
			
			public const int ClassicalSigns_Weakness_Group = 2131886864;
			
			public const int ClassicalSigns_Weakness_Info = 2131886236;
			
			public const int ClassicalSigns_Weakness_No = 2131886237;
			
			public const int ClassicalSigns_Weakness_Yes = 2131886238;
			
			public const int Conclusion_Alert = 2131886239;
			
			public const int Conclusion_Email_Edit = 2131886240;
			
			public const int Conclusion_Email_Info = 2131886241;
			
			public const int Conclusion_Header = 2131886242;
			
			public const int Conclusion_Name_Edit = 2131886243;
			
			public const int Conclusion_Name_Info = 2131886244;
			
			public const int Conclusion_Phone_Edit = 2131886245;
			
			public const int Conclusion_Phone_Info = 2131886246;
			
			public const int Conclusion_Post = 2131886247;
			
			public const int Conclusion_Post_ImgView = 2131886248;
			
			public const int Conclusion_Post_TextView = 2131886249;
			
			public const int Conclusion_Subheader = 2131886250;
			
			public const int Container2 = 2131886251;
			
			public const int content = 2131886252;
			
			public const int ContentAdView = 2131886253;
			
			public const int ContentView = 2131886254;
			
			public const int CountApplies = 2131886255;
			
			public const int DefinitionsLabel = 2131886256;
			
			public const int Description = 2131886257;
			
			public const int DescriptionContainer = 2131886258;
			
			public const int DescriptionLabel = 2131886259;
			
			public const int DescriptionToggler = 2131886260;
			
			public const int DescriptionViewGroup = 2131886261;
			
			public const int dialogButtonPositive = 2131886262;
			
			public const int dialogDisplayText = 2131886263;
			
			public const int dialogListView = 2131886264;
			
			public const int dialogSubTitleLabel = 2131886265;
			
			public const int dialogTitleLabel = 2131886266;
			
			public const int DiseaseAnimalAge = 2131886267;
			
			public const int DiseaseCategory = 2131886268;
			
			public const int DiseaseCloseButton = 2131886269;
			
			public const int DiseaseCommonHost = 2131886270;
			
			public const int DiseaseContent1 = 2131886271;
			
			public const int DiseaseContent1Ad = 2131886272;
			
			public const int DiseaseContent2 = 2131886273;
			
			public const int DiseaseContent2Ad = 2131886274;
			
			public const int DiseaseFlipper = 2131886275;
			
			public const int DiseaseImageCounter = 2131886276;
			
			public const int DiseaseImageHost = 2131886277;
			
			public const int DiseaseImagesAdView = 2131886278;
			
			public const int DiseaseInfectivityLevel = 2131886279;
			
			public const int DiseaseMortalityLevel = 2131886280;
			
			public const int DiseaseOccurrence = 2131886281;
			
			public const int DiseaseSaveButton = 2131886282;
			
			public const int DiseaseSettingsAndSaveButtonSet = 2131886283;
			
			public const int DiseaseSettingsButton = 2131886284;
			
			public const int DiseaseSpecialNote = 2131886285;
			
			public const int DiseaseSubtitle = 2131886286;
			
			public const int DiseaseSummaryAdView = 2131886287;
			
			public const int DiseaseTitle = 2131886288;
			
			public const int DiseaseTryImagesImage = 2131886289;
			
			public const int DiseaseTryPreventionImage = 2131886290;
			
			public const int DiseaseTrySummaryButton = 2131886291;
			
			public const int DiseaseTrySymptomsImage = 2131886292;
			
			public const int DiseaseTryTreatmentImage = 2131886293;
			
			public const int DiseaseViewFullButton = 2131886294;
			
			public const int DiseaseViewFullButtonHost = 2131886295;
			
			public const int DiseaseViewScroller = 2131886296;
			
			public const int DSG_ExpandImage = 2131886297;
			
			public const int DSG_IndentSpace = 2131886298;
			
			public const int DSG_Root = 2131886299;
			
			public const int DSG_Subtitle1 = 2131886300;
			
			public const int DSG_Subtitle2 = 2131886301;
			
			public const int DSG_Title = 2131886302;
			
			public const int DSG_TitleLayout = 2131886303;
			
			public const int flipperBiosecurity = 2131886304;
			
			public const int flipperSymptoms = 2131886305;
			
			public const int Fragment_HtmlTextView = 2131886306;
			
			public const int FullscreenImageFlipper = 2131886307;
			
			public const int GetStarted = 2131886308;
			
			public const int header = 2131886309;
			
			public const int HeaderView = 2131886310;
			
			public const int hideAttributes = 2131886311;
			
			public const int hideDescription = 2131886312;
			
			public const int IconSource = 2131886313;
			
			public const int ImageButtonResultsInstructions = 2131886314;
			
			public const int ImageButtonResultsOptions = 2131886315;
			
			public const int ImageButtonSymptomsInstructions = 2131886316;
			
			public const int ImageButtonSymptomsOptions = 2131886317;
			
			public const int ImageCount = 2131886318;
			
			public const int ImageFlipper = 2131886319;
			
			public const int imageIcon = 2131886320;
			
			public const int ImagesAdGoButtonHost = 2131886321;
			
			public const int ImagesHost = 2131886322;
			
			public const int ImageTrialOptionsPlaceHolder = 2131886323;
			
			public const int imageview_Settings_AppIDHint = 2131886324;
			
			public const int imgClose = 2131886325;
			
			public const int imgIntro = 2131886326;
			
			public const int LayoutActionBar = 2131886327;
			
			public const int LayoutDiseaseFlipperImageBar = 2131886328;
			
			public const int LayoutResults = 2131886329;
			
			public const int LayoutResultsTitle = 2131886330;
			
			public const int LayoutSymptoms = 2131886331;
			
			public const int LayoutSymptomsTitle = 2131886332;
			
			public const int linSearchAll = 2131886333;
			
			public const int linSearchListParent = 2131886334;
			
			public const int linSearchSettings = 2131886335;
			
			public const int ListCancel = 2131886336;
			
			public const int ListElements = 2131886337;
			
			public const int ListNo = 2131886338;
			
			public const int ListSubtitle = 2131886339;
			
			public const int ListTitle = 2131886340;
			
			public const int ListViewResults = 2131886341;
			
			public const int ListViewSymptoms = 2131886342;
			
			public const int ListYes = 2131886343;
			
			public const int lnlMatchingSymptoms = 2131886344;
			
			public const int lnlMatchingSymptomsItems = 2131886345;
			
			public const int lnlUnMatchingSymptoms = 2131886346;
			
			public const int lnlUnMatchingSymptomsItems = 2131886347;
			
			public const int LoadingLayout = 2131886348;
			
			public const int LoadingMessage = 2131886349;
			
			public const int LogoButton = 2131886350;
			
			public const int lstSearch = 2131886351;
			
			public const int LTM_Root = 2131886352;
			
			public const int main = 2131886353;
			
			public const int mainLayout = 2131886354;
			
			public const int menu_ExpandMinimize = 2131886355;
			
			public const int menu_HideLow = 2131886356;
			
			public const int menu_HitData = 2131886357;
			
			public const int menu_OpenDiagnosis = 2131886358;
			
			public const int menu_ResetDiagnosis = 2131886359;
			
			public const int menu_SaveDiagnosis = 2131886360;
			
			public const int menu_ScrollUp = 2131886361;
			
			public const int menu_ShowDescription = 2131886362;
			
			public const int menu_ShowDisclaimer = 2131886363;
			
			public const int menu_ShowList = 2131886364;
			
			public const int menu_WeightedData = 2131886365;
			
			public const int MenuBiosecurity = 2131886366;
			
			public const int MenuConsultPostHelpRequest = 2131886367;
			
			public const int MenuDiagnosis = 2131886368;
			
			public const int MenuDiseaseFlipperOptionsAutoScroll = 2131886369;
			
			public const int MenuDiseaseFlipperOptionsImageCaption = 2131886370;
			
			public const int MenuDiseaseFlipperOptionsPostmortemImageToggle = 2131886371;
			
			public const int MenuDiseaseFlipperOptionsSizeToggle = 2131886372;
			
			public const int MenuDiseaseFlipperOptionsSymptomImageToggle = 2131886373;
			
			public const int MenuDiseaseOptionsFilter = 2131886374;
			
			public const int MenuDiseaseOptionsSortAlpha = 2131886375;
			
			public const int MenuDiseaseOptionsSortCategory = 2131886376;
			
			public const int MenuDiseaseOptionsStatistics = 2131886377;
			
			public const int MenuOptionsBuyThisApp = 2131886378;
			
			public const int MenuOptionsContactUs = 2131886379;
			
			public const int MenuOptionsEnableTips = 2131886380;
			
			public const int MenuOptionsNotifications = 2131886381;
			
			public const int MenuOptionsReportAProblem = 2131886382;
			
			public const int MenuOptionsSettings = 2131886383;
			
			public const int menuResetSettings = 2131886384;
			
			public const int MenuSearch = 2131886385;
			
			public const int MenuSymptomsList = 2131886386;
			
			public const int MenuTermsOfUse = 2131886387;
			
			public const int mnuImageGalleryAnimatePhotos = 2131886388;
			
			public const int mnuImageGalleryChangeSize = 2131886389;
			
			public const int mnuImageGalleryFullscreen = 2131886390;
			
			public const int mnuImageGalleryHideCaption = 2131886391;
			
			public const int mnuImageGalleryShowOverview = 2131886392;
			
			public const int mnuMainMenuNewSearch = 2131886393;
			
			public const int mnuMainMenuSearchHistory = 2131886394;
			
			public const int mnuMainMenuSettings = 2131886395;
			
			public const int MoreContentHost = 2131886396;
			
			public const int MoreImageHost = 2131886397;
			
			public const int MoreImagesGoImage = 2131886398;
			
			public const int MoreImagesInfoText = 2131886399;
			
			public const int MoreImagesPromptText = 2131886400;
			
			public const int Note = 2131886401;
			
			public const int NotesContainer = 2131886402;
			
			public const int NotesDiseaseName = 2131886403;
			
			public const int options_menu = 2131886404;
			
			public const int PhotosContainer = 2131886405;
			
			public const int PostmortemAdGoImage = 2131886406;
			
			public const int PostmortemAdPrompter = 2131886407;
			
			public const int PostmortemAdSubtitle = 2131886408;
			
			public const int PostmortemContentHost = 2131886409;
			
			public const int PostmortemNoticeHost = 2131886410;
			
			public const int PreventionAdGoImage = 2131886411;
			
			public const int PreventionAdPrompter = 2131886412;
			
			public const int PreventionAdSubtitle = 2131886413;
			
			public const int PreventionContent = 2131886414;
			
			public const int PreventionContentCountView = 2131886415;
			
			public const int PreventionContentHost = 2131886416;
			
			public const int PreventionContentText = 2131886865;
			
			public const int PreventionNoticeHost = 2131886417;
			
			public const int PreventionPromptButtonHost = 2131886418;
			
			public const int PreventionToggler = 2131886419;
			
			public const int PreventionTrialStatusTextView = 2131886420;
			
			public const int PreventionViewHost = 2131886421;
			
			public const int ProblemCollection_Body_Edit = 2131886422;
			
			public const int ProblemCollection_Footer_Continue = 2131886423;
			
			public const int ProblemCollection_Footer_Help = 2131886424;
			
			public const int ProblemCollection_Header_Help = 2131886425;
			
			public const int PromptCancel = 2131886426;
			
			public const int PromptMessage = 2131886427;
			
			public const int PromptNo = 2131886428;
			
			public const int PromptTitle = 2131886429;
			
			public const int PromptYes = 2131886430;
			
			public const int RemovePhoto = 2131886431;
			
			public const int ResultsDiseaseLayout = 2131886432;
			
			public const int ResultsLabelCategoryName = 2131886433;
			
			public const int ResultsLabelDiseaseName = 2131886434;
			
			public const int ResultsLabelPosition = 2131886435;
			
			public const int ResultsLabelProb = 2131886436;
			
			public const int ResultsOptionsImage = 2131886437;
			
			public const int ResultsTitlePanel = 2131886438;
			
			public const int RootLayout = 2131886439;
			
			public const int scroller = 2131886440;
			
			public const int SeeAlsoContentCountView = 2131886441;
			
			public const int SeeAlsoToggler = 2131886442;
			
			public const int SeeAlsoViewGroup = 2131886443;
			
			public const int Settings_LayoutTitle = 2131886444;
			
			public const int Settings_LoadingLogo = 2131886445;
			
			public const int SpecificSigns_BeakProblem_Group = 2131886866;
			
			public const int SpecificSigns_BeakProblem_Info = 2131886446;
			
			public const int SpecificSigns_BeakProblem_No = 2131886447;
			
			public const int SpecificSigns_BeakProblem_Yes = 2131886448;
			
			public const int SpecificSigns_BeakProblemDetails_Body = 2131886449;
			
			public const int SpecificSigns_BeakProblemDetails_Edit = 2131886450;
			
			public const int SpecificSigns_BehaviourProblem_Group = 2131886867;
			
			public const int SpecificSigns_BehaviourProblem_Info = 2131886451;
			
			public const int SpecificSigns_BehaviourProblem_No = 2131886452;
			
			public const int SpecificSigns_BehaviourProblem_Yes = 2131886453;
			
			public const int SpecificSigns_BehaviourProblemDetails_Body = 2131886454;
			
			public const int SpecificSigns_BehaviourProblemDetails_Edit = 2131886455;
			
			public const int SpecificSigns_Body = 2131886456;
			
			public const int SpecificSigns_Diarrhea_Group = 2131886868;
			
			public const int SpecificSigns_Diarrhea_Info = 2131886457;
			
			public const int SpecificSigns_Diarrhea_No = 2131886458;
			
			public const int SpecificSigns_Diarrhea_Yes = 2131886459;
			
			public const int SpecificSigns_DiarrheaDetails_Body = 2131886460;
			
			public const int SpecificSigns_DiarrheaDetails_Edit = 2131886461;
			
			public const int SpecificSigns_EyeProblem_Group = 2131886869;
			
			public const int SpecificSigns_EyeProblem_Info = 2131886462;
			
			public const int SpecificSigns_EyeProblem_No = 2131886463;
			
			public const int SpecificSigns_EyeProblem_Yes = 2131886464;
			
			public const int SpecificSigns_EyeProblemDetails_Body = 2131886465;
			
			public const int SpecificSigns_EyeProblemDetails_Edit = 2131886466;
			
			public const int SpecificSigns_FeatherLoss_Group = 2131886870;
			
			public const int SpecificSigns_FeatherLoss_Info = 2131886467;
			
			public const int SpecificSigns_FeatherLoss_No = 2131886468;
			
			public const int SpecificSigns_FeatherLoss_Yes = 2131886469;
			
			public const int SpecificSigns_FeatherLossDetails_Body = 2131886470;
			
			public const int SpecificSigns_FeatherLossDetails_Edit = 2131886471;
			
			public const int SpecificSigns_Footer_Continue = 2131886472;
			
			public const int SpecificSigns_Footer_Help = 2131886473;
			
			public const int SpecificSigns_Header_Help = 2131886474;
			
			public const int SpecificSigns_LegProblem_Group = 2131886871;
			
			public const int SpecificSigns_LegProblem_Info = 2131886475;
			
			public const int SpecificSigns_LegProblem_No = 2131886476;
			
			public const int SpecificSigns_LegProblem_Yes = 2131886477;
			
			public const int SpecificSigns_LegProblemDetails_Body = 2131886478;
			
			public const int SpecificSigns_LegProblemDetails_Edit = 2131886479;
			
			public const int SpecificSigns_Mortality_Group = 2131886872;
			
			public const int SpecificSigns_Mortality_Info = 2131886480;
			
			public const int SpecificSigns_Mortality_No = 2131886481;
			
			public const int SpecificSigns_Mortality_Yes = 2131886482;
			
			public const int SpecificSigns_MortalityDetails_Body = 2131886483;
			
			public const int SpecificSigns_MortalityDetails_Edit = 2131886484;
			
			public const int SpecificSigns_OtherProblem_Group = 2131886873;
			
			public const int SpecificSigns_OtherProblem_Info = 2131886485;
			
			public const int SpecificSigns_OtherProblem_No = 2131886486;
			
			public const int SpecificSigns_OtherProblem_Yes = 2131886487;
			
			public const int SpecificSigns_OtherProblemDetails_Body = 2131886488;
			
			public const int SpecificSigns_OtherProblemDetails_Edit = 2131886489;
			
			public const int SpecificSigns_ProductivityProblem_Group = 2131886874;
			
			public const int SpecificSigns_ProductivityProblem_Info = 2131886490;
			
			public const int SpecificSigns_ProductivityProblem_No = 2131886491;
			
			public const int SpecificSigns_ProductivityProblem_Yes = 2131886492;
			
			public const int SpecificSigns_ProductivityProblemDetails_Body = 2131886493;
			
			public const int SpecificSigns_ProductivityProblemDetails_Edit = 2131886494;
			
			public const int SpecificSigns_RespiratoryProblem_Group = 2131886875;
			
			public const int SpecificSigns_RespiratoryProblem_Info = 2131886495;
			
			public const int SpecificSigns_RespiratoryProblem_No = 2131886496;
			
			public const int SpecificSigns_RespiratoryProblem_Yes = 2131886497;
			
			public const int SpecificSigns_RespiratoryProblemDetails_Body = 2131886498;
			
			public const int SpecificSigns_RespiratoryProblemDetails_Edit = 2131886499;
			
			public const int SpecificSigns_SkinProblem_Group = 2131886876;
			
			public const int SpecificSigns_SkinProblem_Info = 2131886500;
			
			public const int SpecificSigns_SkinProblem_No = 2131886501;
			
			public const int SpecificSigns_SkinProblem_Yes = 2131886502;
			
			public const int SpecificSigns_SkinProblemDetails_Body = 2131886503;
			
			public const int SpecificSigns_SkinProblemDetails_Edit = 2131886504;
			
			public const int SpecificSigns_Swelling_Group = 2131886877;
			
			public const int SpecificSigns_Swelling_Info = 2131886505;
			
			public const int SpecificSigns_Swelling_No = 2131886506;
			
			public const int SpecificSigns_Swelling_Yes = 2131886507;
			
			public const int SpecificSigns_SwellingDetails_Body = 2131886508;
			
			public const int SpecificSigns_SwellingDetails_Edit = 2131886509;
			
			public const int SpecificSigns_Thirst_Group = 2131886878;
			
			public const int SpecificSigns_Thirst_Info = 2131886510;
			
			public const int SpecificSigns_Thirst_No = 2131886511;
			
			public const int SpecificSigns_Thirst_Yes = 2131886512;
			
			public const int SpecificSigns_Vomit_Group = 2131886879;
			
			public const int SpecificSigns_Vomit_Info = 2131886513;
			
			public const int SpecificSigns_Vomit_No = 2131886514;
			
			public const int SpecificSigns_Vomit_Yes = 2131886515;
			
			public const int SpecificSigns_WetLitter_Group = 2131886880;
			
			public const int SpecificSigns_WetLitter_Info = 2131886516;
			
			public const int SpecificSigns_WetLitter_No = 2131886517;
			
			public const int SpecificSigns_WetLitter_Yes = 2131886518;
			
			public const int spinner_Settings_AnimationDelay = 2131886519;
			
			public const int spinner_Settings_ConnectionBehaviour = 2131886520;
			
			public const int spinner_Settings_ImageSize = 2131886521;
			
			public const int spinner_Settings_MemoryUsage = 2131886522;
			
			public const int spinner_Settings_Sorting = 2131886523;
			
			public const int spinner_Settings_TextSize = 2131886524;
			
			public const int SSI_CheckBox = 2131886525;
			
			public const int SSI_Sublist = 2131886526;
			
			public const int SSI_Sublist_List = 2131886527;
			
			public const int SSI_Subtitle = 2131886528;
			
			public const int SSI_Title = 2131886529;
			
			public const int StepDetailsHintButton = 2131886530;
			
			public const int StepDetailsPanel = 2131886531;
			
			public const int StepDetailsSteps = 2131886532;
			
			public const int StepDetailsSubtitle = 2131886533;
			
			public const int StepDetailsTitle = 2131886534;
			
			public const int StepFlipper = 2131886535;
			
			public const int StepOptionsAnimatePhotos = 2131886536;
			
			public const int StepOptionsChangeSize = 2131886537;
			
			public const int StepOptionsRemoveAll = 2131886538;
			
			public const int StepOptionsViewDetails = 2131886539;
			
			public const int subTab = 2131886540;
			
			public const int SubTitle = 2131886541;
			
			public const int SummaryToggler = 2131886542;
			
			public const int SummaryViewGroup = 2131886543;
			
			public const int swCopyright = 2131886544;
			
			public const int SymptomContentCountView = 2131886545;
			
			public const int symptominfo = 2132180992;
			
			public const int SymptomLogisticPrompter = 2131886547;
			
			public const int symptoms_flipper = 2131886548;
			
			public const int symptoms_flipper_container = 2131886549;
			
			public const int SymptomsContent = 2131886550;
			
			public const int SymptomsFlipper = 2131886551;
			
			public const int SymptomsToggler = 2131886552;
			
			public const int SymptomsViewGroup = 2131886553;
			
			public const int SymptomTabContainer = 2131886554;
			
			public const int SymptomTabs = 2131886555;
			
			public const int SymptomTabsScroller = 2131886556;
			
			public const int SymptomTabText = 2131886557;
			
			public const int symptomtext = 2132180993;
			
			public const int SymptomTipAppliesTo = 2131886559;
			
			public const int SymptomTipAttributes = 2131886560;
			
			public const int SymptomTipClose = 2131886561;
			
			public const int SymptomTipCounterText = 2131886562;
			
			public const int SymptomTipDescription = 2131886563;
			
			public const int SymptomTipDetails = 2131886564;
			
			public const int SymptomTipExpand = 2131886565;
			
			public const int SymptomTipTitle = 2131886566;
			
			public const int SYSI_IndentSpace = 2131886567;
			
			public const int tab_highlight = 2131886568;
			
			public const int tab_scroll = 2131886569;
			
			public const int tab_title = 2131886570;
			
			public const int tabs = 2131886571;
			
			public const int tabSymptoms = 2131886572;
			
			public const int tabSymptomsScroll = 2131886573;
			
			public const int textContent = 2131886574;
			
			public const int textDescription = 2131886575;
			
			public const int textEmail = 2131886576;
			
			public const int textLocation = 2131886577;
			
			public const int textMessage = 2131886578;
			
			public const int textName = 2131886579;
			
			public const int textPhone = 2131886580;
			
			public const int textTitle = 2131886581;
			
			public const int textview_Settings_AppID = 2131886582;
			
			public const int textview_Settings_Email = 2131886583;
			
			public const int textview_Settings_Location = 2131886584;
			
			public const int textview_Settings_Name = 2131886585;
			
			public const int textview_Settings_Phone = 2131886586;
			
			public const int TextViewResultsAlert = 2131886587;
			
			public const int TipCancelButton = 2131886588;
			
			public const int TipDisableTips = 2131886589;
			
			public const int TipIcon = 2131886590;
			
			public const int TipMessage = 2131886591;
			
			public const int TipNextButton = 2131886592;
			
			public const int TipPrevButton = 2131886593;
			
			public const int TipTitle = 2131886594;
			
			public const int title1 = 2131886595;
			
			public const int title2 = 2131886596;
			
			public const int ToggleImageCaption = 2131886597;
			
			public const int ToggleSlideShow = 2131886598;
			
			public const int topbar_logo = 2131886599;
			
			public const int topic_flipper = 2131886600;
			
			public const int TreatmentAdGoImage = 2131886601;
			
			public const int TreatmentAdPrompter = 2131886602;
			
			public const int TreatmentAdSubtitle = 2131886603;
			
			public const int TreatmentContent = 2131886604;
			
			public const int TreatmentContentCountView = 2131886605;
			
			public const int TreatmentContentHost = 2131886606;
			
			public const int TreatmentContentText = 2131886881;
			
			public const int TreatmentNoticeHost = 2131886607;
			
			public const int TreatmentPromptButtonHost = 2131886608;
			
			public const int TreatmentToggler = 2131886609;
			
			public const int TreatmentTrialStatusTextView = 2131886610;
			
			public const int TreatmentViewGroup = 2131886611;
			
			public const int txtCounter = 2131886612;
			
			public const int txtDiagnosisCaption = 2131886613;
			
			public const int txtMatchedCount = 2131886614;
			
			public const int txtPercentage = 2131886615;
			
			public const int txtSearch = 2131886616;
			
			public const int txtSearchAlert = 2131886617;
			
			public const int txtSearchIndexer = 2131886618;
			
			public const int txtSearchListCount = 2131886619;
			
			public const int txtSearchWord = 2131886620;
			
			public const int txtShowDisease = 2131886621;
			
			public const int txtSigificantDiseaseScore = 2131886622;
			
			public const int txtSignificantDisease = 2131886623;
			
			public const int txtSignificantDiseaseCaption = 2131886624;
			
			public const int txtSignificantDiseasePosition = 2131886625;
			
			public const int txtSubtitle = 2131886626;
			
			public const int txtSymptom = 2131886627;
			
			public const int txtTab = 2131886628;
			
			public const int txtTitle = 2131886629;
			
			public const int txtUnMatchedCount = 2131886630;
			
			public const int ViewBag = 2131886631;
			
			static Id() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id() {
			}
		}
		
		public class Integer {
			
			public const int cancel_button_image_alpha = 2131034113;
			
			public const int google_play_services_version = 2131034112;
			
			public const int status_bar_notification_info_maxnum = 2131034114;
			
			static Integer() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Integer() {
			}
		}
		
		public class Layout {
			
			public const int Dialog_BuyAdvert = 2130903040;
			
			public const int Dialog_Code = 2130903041;
			
			public const int Dialog_Content = 2130903042;
			
			public const int Dialog_FlipContent = 2130903043;
			
			public const int Dialog_List = 2130903044;
			
			public const int Dialog_Registration = 2130903045;
			
			public const int Dialog_TermsOfUse = 2130903046;
			
			public const int Dialog_Text = 2130903047;
			
			public const int Item_BulletButton = 2130903048;
			
			public const int Item_BulletPoint = 2130903049;
			
			public const int ListItem_DiagnosisResult = 2130903050;
			
			public const int ListItem_ExpandableListHeader = 2130903051;
			
			public const int ListItem_SectionHeader = 2130903052;
			
			public const int ListItem_SettingsSpinner = 2130903053;
			
			public const int ListItem_Spinner = 2130903054;
			
			public const int ListItem_TitleSubtitleAndCheckbox = 2130903055;
			
			public const int ListItem_TitleSubtitleCheckboxAndList = 2130903056;
			
			public const int ListItem_TitleWithSubtitles = 2130903057;
			
			public const int notification_action = 2130903058;
			
			public const int notification_action_tombstone = 2130903059;
			
			public const int notification_media_action = 2130903060;
			
			public const int notification_media_cancel_action = 2130903061;
			
			public const int notification_template_big_media = 2130903062;
			
			public const int notification_template_big_media_custom = 2130903063;
			
			public const int notification_template_big_media_narrow = 2130903064;
			
			public const int notification_template_big_media_narrow_custom = 2130903065;
			
			public const int notification_template_custom_big = 2130903066;
			
			public const int notification_template_icon_group = 2130903067;
			
			public const int notification_template_lines_media = 2130903068;
			
			public const int notification_template_media = 2130903069;
			
			public const int notification_template_media_custom = 2130903070;
			
			public const int notification_template_part_chronometer = 2130903071;
			
			public const int notification_template_part_time = 2130903072;
			
			public const int Screen_Biosecurity = 2130903073;
			
			public const int Screen_Consult = 2130903074;
			
			public const int Screen_Diagnosis = 2130903075;
			
			public const int Screen_Home = 2130903076;
			
			public const int Screen_ImageViewer = 2130903077;
			
			public const int Screen_Search = 2130903078;
			
			public const int Screen_Settings = 2130903079;
			
			public const int Screen_Splash = 2130903080;
			
			public const int Screen_Symptom = 2130903081;
			
			public const int View_Biosecurity = 2130903082;
			
			public const int View_Consult1Description = 2130903083;
			
			public const int View_Consult2BirdInformation = 2130903084;
			
			public const int View_Consult3ClassicalSigns = 2130903085;
			
			public const int View_Consult4SpecificSigns = 2130903086;
			
			public const int View_Consult5Photos = 2130903087;
			
			public const int View_ConsultAdvert = 2130903088;
			
			public const int View_ConsultConclusion = 2130903089;
			
			public const int View_ConsultIntroduction = 2130903090;
			
			public const int View_Diagnosis = 2130903091;
			
			public const int View_Disease = 2130903092;
			
			public const int View_ImageViewer = 2130903093;
			
			public const int View_Search = 2130903094;
			
			public const int View_Symptom = 2130903095;
			
			public const int View_Tab = 2130903096;
			
			public const int View_Tips = 2130903097;
			
			public const int ad_advert = 2131951616;
			
			public const int advert = 2131951617;
			
			public const int BulletButton = 2131951618;
			
			public const int BulletItemLayout = 2131951619;
			
			public const int cellview_disease = 2131951620;
			
			public const int control_spinner_item = 2131951621;
			
			public const int control_spinner_layout = 2131951622;
			
			public const int DiagnosisFlipperItem = 2131951623;
			
			public const int DiagnosisResultsListItem = 2131951624;
			
			public const int dialog_account = 2131951625;
			
			public const int dialog_biosecurity = 2131951626;
			
			public const int dialog_diagnosis = 2131951627;
			
			public const int dialog_display_information = 2131951628;
			
			public const int dialog_symptoms = 2131951629;
			
			public const int disease = 2131951630;
			
			public const int Fragment_BiosecurityTopic = 2131951631;
			
			public const int fragment_consult_step1 = 2131951632;
			
			public const int fragment_consult_step2 = 2131951633;
			
			public const int fragment_consult_step3 = 2131951634;
			
			public const int fragment_consult_step4 = 2131951635;
			
			public const int fragment_consult_step5 = 2131951636;
			
			public const int fragment_consult_step6 = 2131951637;
			
			public const int fragment_consult_step7 = 2131951638;
			
			public const int Fragment_HtmlTextView = 2131951639;
			
			public const int list = 2131951640;
			
			public const int ListItem_AutoComplete = 2131951641;
			
			public const int ListView_DiseaseSymptomGroup = 2131951642;
			
			public const int ListView_DiseaseSymptomItem = 2131951643;
			
			public const int ListView_Symptom = 2131951644;
			
			public const int prompt = 2131951645;
			
			public const int SpinnerItem = 2131951646;
			
			public const int Symptom = 2131951647;
			
			public const int SymptomTabHolder = 2131951648;
			
			public const int SymptomTip = 2131951649;
			
			public const int Tab = 2131951650;
			
			public const int tabview = 2131951651;
			
			public const int template_symptom = 2131951652;
			
			public const int template_symptom_auto_removal_bullet = 2131951653;
			
			public const int tip = 2131951654;
			
			static Layout() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout() {
			}
		}
		
		public class Menu {
			
			public const int BiosecurityOptionsMenu = 2131492864;
			
			public const int ConsultOptionsMenu = 2131492865;
			
			public const int ConsultPhotoOptionsMenu = 2131492866;
			
			public const int DiagnosisOptionsMenu = 2131492867;
			
			public const int DiagnosisResultsMenu = 2131492868;
			
			public const int DiagnosisSymptomsMenu = 2131492869;
			
			public const int DiseaseListOptions = 2131492870;
			
			public const int DiseaseOptionsMenu = 2131492871;
			
			public const int ImageOptionsMenu = 2131492872;
			
			public const int OptionsMenu = 2131492873;
			
			public const int SearchOptionsMenu = 2131492874;
			
			public const int SettingsOptionsMenu = 2131492875;
			
			public const int SymptomsOptionsMenu = 2131492876;
			
			public const int ConsultStepMenu = 2132017153;
			
			public const int MainMenu = 2132017154;
			
			public const int menu_settings = 2132017155;
			
			public const int MenuConsult = 2132017158;
			
			public const int MenuDiseaseFlipperOptions = 2132017159;
			
			public const int MenuDiseaseOptions = 2132017160;
			
			public const int MenuImageGallery = 2132017161;
			
			public const int MenuMain = 2132017162;
			
			public const int MenuOptions = 2132017163;
			
			public const int MoreMenu = 2132017164;
			
			public const int ResultsMenu = 2132017166;
			
			public const int Screen_AllSymptoms = 2132017167;
			
			public const int Screen_BiosecurityTopics = 2132017168;
			
			public const int Screen_Symptoms = 2132017169;
			
			public const int SymptomsMenu = 2132017170;
			
			static Menu() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Menu() {
			}
		}
		
		public class String {
			
			public const int AppID_Ads = 2131099652;
			
			public const int ApplicationName = 2131099651;
			
			public const int BannerIDTest = 2131099656;
			
			public const int BannerID_Ad1 = 2131099653;
			
			public const int BannerID_Ad2 = 2131099654;
			
			public const int BannerID_Ad3 = 2131099655;
			
			public const int Hello = 2131099650;
			
			public const int common_google_play_services_unknown_issue = 2131099648;
			
			public const int status_bar_notification_info_overflow = 2131099649;
			
			static String() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String() {
			}
		}
		
		public class Style {
			
			public const int AppSplashTheme = 2131165197;
			
			public const int DefaultAppTheme = 2131165198;
			
			public const int LargeText = 2131165206;
			
			public const int LineSpacing1_1 = 2131165207;
			
			public const int LineSpacing1_2 = 2131165208;
			
			public const int LineSpacing1_3 = 2131165209;
			
			public const int ListItemTextHighlighted = 2131165203;
			
			public const int ListItemTextHighlighted2 = 2131165202;
			
			public const int ListItemTextNormal = 2131165201;
			
			public const int MediumText = 2131165205;
			
			public const int SegoeTextFont = 2131165212;
			
			public const int SmallText = 2131165204;
			
			public const int TabTextHighlighted = 2131165200;
			
			public const int TabTextNormal = 2131165199;
			
			public const int TextAppearance_Compat_Notification = 2131165190;
			
			public const int TextAppearance_Compat_Notification_Info = 2131165191;
			
			public const int TextAppearance_Compat_Notification_Info_Media = 2131165185;
			
			public const int TextAppearance_Compat_Notification_Line2 = 2131165196;
			
			public const int TextAppearance_Compat_Notification_Line2_Media = 2131165189;
			
			public const int TextAppearance_Compat_Notification_Media = 2131165186;
			
			public const int TextAppearance_Compat_Notification_Time = 2131165192;
			
			public const int TextAppearance_Compat_Notification_Time_Media = 2131165187;
			
			public const int TextAppearance_Compat_Notification_Title = 2131165193;
			
			public const int TextAppearance_Compat_Notification_Title_Media = 2131165188;
			
			public const int TextBlackOnly = 2131165218;
			
			public const int TextBoldAndBlack = 2131165217;
			
			public const int TextBoldAndColored = 2131165213;
			
			public const int TextBoldAndGrey = 2131165215;
			
			public const int TextBoldOnly = 2131165210;
			
			public const int TextColoredOnly = 2131165214;
			
			public const int TextGreyOnly = 2131165216;
			
			public const int TextItalicOnly = 2131165211;
			
			public const int Theme_IAPTheme = 2131165184;
			
			public const int UIDefaultText_LargeSize = 2131165223;
			
			public const int UIDefaultText_LargeSizeBold = 2131165224;
			
			public const int UIDefaultText_MediumSize = 2131165221;
			
			public const int UIDefaultText_MediumSizeBold = 2131165222;
			
			public const int UIDefaultText_SmallSize = 2131165219;
			
			public const int UIDefaultText_SmallSizeBold = 2131165220;
			
			public const int UILargeText_Default = 2131165257;
			
			public const int UILargeText_DefaultBold = 2131165258;
			
			public const int UILargeText_LargeSize = 2131165263;
			
			public const int UILargeText_LargeSizeBold = 2131165264;
			
			public const int UILargeText_MediumSize = 2131165261;
			
			public const int UILargeText_MediumSizeBold = 2131165262;
			
			public const int UILargeText_SmallSize = 2131165259;
			
			public const int UILargeText_SmallSizeBold = 2131165260;
			
			public const int UIMediumText_Default = 2131165249;
			
			public const int UIMediumText_DefaultBold = 2131165250;
			
			public const int UIMediumText_LargeSize = 2131165255;
			
			public const int UIMediumText_LargeSizeBold = 2131165256;
			
			public const int UIMediumText_MediumSize = 2131165253;
			
			public const int UIMediumText_MediumSizeBold = 2131165254;
			
			public const int UIMediumText_SmallSize = 2131165251;
			
			public const int UIMediumText_SmallSizeBold = 2131165252;
			
			public const int UISmallText_Default = 2131165241;
			
			public const int UISmallText_DefaultBold = 2131165242;
			
			public const int UISmallText_LargeSize = 2131165247;
			
			public const int UISmallText_LargeSizeBold = 2131165248;
			
			public const int UISmallText_MediumSize = 2131165245;
			
			public const int UISmallText_MediumSizeBold = 2131165246;
			
			public const int UISmallText_SmallSize = 2131165243;
			
			public const int UISmallText_SmallSizeBold = 2131165244;
			
			public const int UISmallerText_Default = 2131165233;
			
			public const int UISmallerText_DefaultBold = 2131165234;
			
			public const int UISmallerText_LargeSize = 2131165239;
			
			public const int UISmallerText_LargeSizeBold = 2131165240;
			
			public const int UISmallerText_MediumSize = 2131165237;
			
			public const int UISmallerText_MediumSizeBold = 2131165238;
			
			public const int UISmallerText_SmallSize = 2131165235;
			
			public const int UISmallerText_SmallSizeBold = 2131165236;
			
			public const int UISmallestText_Default = 2131165225;
			
			public const int UISmallestText_DefaultBold = 2131165226;
			
			public const int UISmallestText_LargeSize = 2131165231;
			
			public const int UISmallestText_LargeSizeBold = 2131165232;
			
			public const int UISmallestText_MediumSize = 2131165229;
			
			public const int UISmallestText_MediumSizeBold = 2131165230;
			
			public const int UISmallestText_SmallSize = 2131165227;
			
			public const int UISmallestText_SmallSizeBold = 2131165228;
			
			public const int Widget_Compat_NotificationActionContainer = 2131165194;
			
			public const int Widget_Compat_NotificationActionText = 2131165195;
			
			public const int LargeTextBold = 2132082688;
			
			public const int largetextboldlarge = 2132082689;
			
			public const int largetextboldlargest = 2132082690;
			
			public const int largetextboldnormal = 2132082691;
			
			public const int largetextboldsmall = 2132082692;
			
			public const int largetextboldsmallest = 2132082693;
			
			public const int largetextlarge = 2132082694;
			
			public const int largetextlargest = 2132082695;
			
			public const int largetextnormal = 2132082696;
			
			public const int largetextsmall = 2132082697;
			
			public const int largetextsmallest = 2132082698;
			
			public const int MediumTextBold = 2132082699;
			
			public const int mediumtextboldlarge = 2132082700;
			
			public const int mediumtextboldlargest = 2132082701;
			
			public const int mediumtextboldnormal = 2132082702;
			
			public const int mediumtextboldsmall = 2132082703;
			
			public const int mediumtextboldsmallest = 2132082704;
			
			public const int mediumtextlarge = 2132082705;
			
			public const int mediumtextlargest = 2132082706;
			
			public const int mediumtextnormal = 2132082707;
			
			public const int mediumtextsmall = 2132082708;
			
			public const int mediumtextsmallest = 2132082709;
			
			public const int SmallBlueTextAppearance = 2132082710;
			
			public const int SmallGreenTextAppearance = 2132082711;
			
			public const int SmallTextBold = 2132082712;
			
			public const int smalltextboldlarge = 2132082713;
			
			public const int smalltextboldlargest = 2132082714;
			
			public const int smalltextboldnormal = 2132082715;
			
			public const int smalltextboldsmall = 2132082716;
			
			public const int smalltextboldsmallest = 2132082717;
			
			public const int smalltextlarge = 2132082718;
			
			public const int smalltextlargest = 2132082719;
			
			public const int smalltextnormal = 2132082720;
			
			public const int smalltextsmall = 2132082721;
			
			public const int smalltextsmallest = 2132082722;
			
			public const int TextAppearance_Tabs = 2132082723;
			
			public const int TextAppearance_Tabs_Highlight = 2132082724;
			
			public const int TextEnabledCaption = 2132082725;
			
			public const int TextEnabledCaptionHighlight = 2132082726;
			
			public const int TextFlat2 = 2132082727;
			
			public const int TextFlat2Highlight = 2132082728;
			
			static Style() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Style() {
			}
		}
		
		public class Styleable {
			
			public static int[] AdsAttrs = new int[] {
					2130771968,
					2130771969,
					2130771970};
			
			public const int AdsAttrs_adSize = 0;
			
			public const int AdsAttrs_adSizes = 1;
			
			public const int AdsAttrs_adUnitId = 2;
			
			public static int[] FontFamily = new int[] {
					2130771971,
					2130771972,
					2130771973,
					2130771974,
					2130771975,
					2130771976};
			
			public const int FontFamily_fontProviderAuthority = 0;
			
			public const int FontFamily_fontProviderCerts = 3;
			
			public const int FontFamily_fontProviderFetchStrategy = 4;
			
			public const int FontFamily_fontProviderFetchTimeout = 5;
			
			public const int FontFamily_fontProviderPackage = 1;
			
			public const int FontFamily_fontProviderQuery = 2;
			
			public static int[] FontFamilyFont = new int[] {
					2130771977,
					2130771978,
					2130771979};
			
			public const int FontFamilyFont_font = 1;
			
			public const int FontFamilyFont_fontStyle = 0;
			
			public const int FontFamilyFont_fontWeight = 2;
			
			static Styleable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Styleable() {
			}
		}
	}
}
#pragma warning restore 1591
