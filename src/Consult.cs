using Android.Content;
using Android.Graphics;
using System;
using System.Collections.Generic;

namespace BelroDex
{
    /// <summary>
    /// Represents an entire consultation with a specialist.
    /// </summary>
    public class Consult : Java.Lang.Object
    {
        /// <summary>
        /// Defines housing conditions available for selection.
        /// </summary>
        public static readonly List<string> HousingTypes = new List<string>() { "Backyard/Free-Range", "Floor/Deep Litter", "Cage" };
        /// <summary>
        /// Defines feed types available for selection.
        /// </summary>
        public static readonly List<string> FeedTypes = new List<string>() { "Self-Made/Milled", "Commercial Feed" };
        /// <summary>
        /// Defines water sources available for selection.
        /// </summary>
        public static readonly List<string> WaterTypes = new List<string>() { "Pond, Lake or River", "Public or Municipal Water Supply", "Underground/Well" }; 

        /// <summary>
        /// Gets housing condition selection, either from the selection or from the entry if the item selected was Other.
        /// </summary>
        public string Housing
        {
            get
            {
                // An index equal to HousingTypes.Count, which is 3, means the "Other" entry after
                // the list, and returns OtherHousing. A negative index returns "". An index above
                // Count throws.
                if (HousingSelectIndex != HousingTypes.Count)
                {
                    return HousingSelectIndex < 0 ? "" : HousingTypes[HousingSelectIndex];
                }
                else
                {
                    return OtherHousing;
                }
            }
        }
        /// <summary>
        /// Gets feed selection, either from the selection or from the entry if the item selected was Other.
        /// </summary>
        public string FeedType
        {
            get
            {
                // An index equal to FeedTypes.Count, which is 2, selects "Other" and returns
                // OtherFeedType. A negative index returns "".
                if (FeedSelectIndex != FeedTypes.Count)
                {
                    return FeedSelectIndex < 0 ? "" : FeedTypes[FeedSelectIndex];
                }
                else
                {
                    return OtherFeedType;
                }
            }
        }
        /// <summary>
        /// Gets water source selection, either from the selection or from the entry if the item selected was Other.
        /// </summary>
        public string WaterSource
        {
            get
            {
                // An index equal to WaterTypes.Count, which is 3, selects "Other" and returns
                // OtherWaterSource. A negative index returns "".
                if (WaterSelectIndex != WaterTypes.Count)
                {
                    return WaterSelectIndex < 0 ? "" : WaterTypes[WaterSelectIndex];
                }
                else
                {
                    return OtherWaterSource;
                }
            }
        }
        /// <summary>
        /// Gets the human readable status of the consult message.
        /// </summary>
        public string StatusName
        {
            get
            {
                return ToStatusName(Status);
            }
        }
        /// <summary>
        /// Gets the status of the consult message, whether it was sent, draft, response recieved.
        /// </summary>
        public MessageStatus Status = MessageStatus.Draft;
        /// <summary>
        /// Gets if the consult is old or current.
        /// </summary>
        public bool IsOld
        {
            get
            {
                // A consult created on any earlier day counts as old.
                return !Utility.IsToday(DateCreated);
            }
        }
        /// <summary>
        /// Gets or sets the date that this consult was created (instantiated). This is not updated when the consult is saved to a disk file.
        /// </summary>
        public DateTime DateCreated;
        /// <summary>
        /// Gets or sets the date that the consult was last saved to a disk file. This is not used for determining if the submitted consult is old or current.
        /// </summary>
        public DateTime DateModified;
        /// <summary>
        /// Gets or sets the date that the consult was sent to a specialist.
        /// </summary>
        public DateTime DateSent;
        /// <summary>
        /// Gets if the consult message has been sent or not.
        /// </summary>
        public bool IsSent
        {
            get
            {
                // An unsent consult keeps the default DateTime, year 1, as set by Reset. Any sent
                // date falls in a later year.
                return DateSent.Year != new DateTime().Year;  //Non-Zero Date tells us that a message was sent.
            }
        }
        /// <summary>
        /// Gets if the Consult message has saved to a disk file yet.
        /// </summary>
        public bool IsSaved
        {
            get
            {
                // Checks the path derived from ConsultID and DateCreated. Changing either of them
                // makes an existing file look unsaved.
                return System.IO.File.Exists(Path);
            }
        }
        /// <summary>
        /// Gets the absolute path to where the Consult message is saved as a disk file.
        /// </summary>
        public string Path
        {
            get
            {
                // The path depends only on the consultation folder, FileTitle and the extension,
                // so it stays stable across saves of the same consult.
                return Utility.CreateFile(App.ConsultationFolder, FileTitle, FileExtension);
            }
        }
        /// <summary>
        /// Gets the file title to use when saving the consult as a disk file.
        /// </summary>
        public string FileTitle
        {
            get
            {
                // DateCreated, not DateModified, goes into the name, so saving again writes to the
                // same file.
                return ConsultID + "_" + Utility.DeflateTime(DateCreated, true) + Utility.DeflateTime(DateCreated, false);
            }
        }
        /// <summary>
        /// Gets the extension used for saving Consult message files.
        /// </summary>
        public static string FileExtension
        {
            get
            {
                return "xml"; //Extensible Markup Language
            }
        }

        /// <summary>
        /// Gets or sets the problem description the specialist will see first when they open the consult. This should be a brief statement highlighting the severity of the problem.
        /// </summary>
        public string ProblemDescription = "";
        /// <summary>
        /// Gets or sets the bird type or species the consult is concerning.
        /// </summary>
        public string BirdType = "";
        /// <summary>
        /// Gets or sets the type of bird/chicken age group the problem applies to.
        /// </summary>
        public string BirdAge = "";
        /// <summary>
        /// Gets or sets the type of flock size the problem applies to.
        /// </summary>
        public string FlockSize = "";
        /// <summary>
        /// Gets or sets a flag that signifies if the birds are all the same age or if multiple age types are kept in the same flock.
        /// </summary>
        public YesNoNull MultiAge = YesNoNull.Null;
        /// <summary>
        /// Gets or sets a flag that signifies if this flock type contains chicken species or if birds are housed with other animal groups like cows, goats, sheep, etc.
        /// </summary>
        public YesNoNull MixedFlock = YesNoNull.Null;
        /// <summary>
        /// Gets or sets a string listing out the other animals that share the house with the birds, if the MixedFlock parameter is true.
        /// </summary>
        public string MixedFlockAnimals = "";
        /// <summary>
        /// Gets or sets the actual housing condition text. This will have a value if either the picklist or the entry has data.
        /// </summary>
        public string OtherHousing = "";
        /// <summary>
        /// Gets or sets the actual feed type text. This will have a value if either the picklist or the entry have data.
        /// </summary>
        public string OtherFeedType = "";
        /// <summary>
        /// Gets or sets the actual water source text. This will have a value if either the picklist or the entry have data.
        /// </summary>
        public string OtherWaterSource = "";
        /// <summary>
        /// Gets or sets the country that the birds are located in.
        /// </summary>
        public string CountryLocated = "";
        /// <summary>
        /// Gets or sets the current weather conditions.
        /// </summary>
        public string CurrentWeather = "";
        /// <summary>
        /// Gets or sets the index of the selected housing condition.
        /// </summary>
        public int HousingSelectIndex = -1;
        /// <summary>
        /// Gets or sets the index of the selected feed type.
        /// </summary>
        public int FeedSelectIndex = -1;
        /// <summary>
        /// Gets or sets the index for the selected water source.
        /// </summary>
        public int WaterSelectIndex = -1;
        /// <summary>
        /// Gets or sets a flag that the birds recently experienced depression in ability to perform their normal activities.
        /// </summary>
        public YesNoNull Depression = YesNoNull.Null;
        /// <summary>
        /// Gets or sets a flag that indicates the birds are slowing growing or noticably weaker over time.
        /// </summary>
        public YesNoNull Weakness = YesNoNull.Null;
        /// <summary>
        /// Gets or sets a flag that indicates the birds are loosing weight, abnormality thin, or malnourished.
        /// </summary>
        public YesNoNull Emaciation = YesNoNull.Null;
        /// <summary>
        /// Gets or sets a flag that indicates the birds are fluffing or spreading their wings.
        /// </summary>
        public YesNoNull RuffledFeathers = YesNoNull.Null;
        /// <summary>
        /// Gets or sets a flag that indicates the birds are growing in unevenly, weight gain issues, or showing signs of slow overall growth.
        /// </summary>
        public YesNoNull Unthriftiness = YesNoNull.Null;
        /// <summary>
        /// Gets or sets a flag that indicates the birds are not growing at their normal age rate, and are growing in slowly.
        /// </summary>
        public YesNoNull PoorGrowth = YesNoNull.Null;
        /// <summary>
        /// Gets or sets a flag that indicates the birds are showing signs of abnormal appetite levels, either ravenous, or too little.
        /// </summary>
        public YesNoNull Anorexia = YesNoNull.Null;
        /// <summary>
        /// Gets or sets a flag that indicates the birds are showing evidence of being tired, listless, or just not active enough.
        /// </summary>
        public YesNoNull Lethargy = YesNoNull.Null;
        /// <summary>
        /// Gets or sets a flag that indicates the birds are congregating together for extended periods of time, or are at least not moving about much.
        /// </summary>
        public YesNoNull Huddling = YesNoNull.Null;
        /// <summary>
        /// Gets or sets a flag that indicates some birds have seen problems with their eyes or their vision.
        /// </summary>
        public YesNoNull EyeProblems = YesNoNull.Null;
        /// <summary>
        /// Gets or sets the abnormal symptoms that were seen with the eyes or vision.
        /// </summary>
        public string EyeProblemsDetails = "";
        /// <summary>
        /// Gets or sets a flag that indicates there are unusual problems seen with the skin, feathers, or comb.
        /// </summary>
        public YesNoNull SkinProblems = YesNoNull.Null;
        /// <summary>
        /// Gets or sets the abnormal symptoms that were seen with the skin, feathers, or comb.
        /// </summary>
        public string SkinProblemsDetails = "";
        /// <summary>
        /// Gets or sets a flag that indicates there are unusual problems seen with the legs.
        /// </summary>
        public YesNoNull LegProblems = YesNoNull.Null;
        /// <summary>
        /// Gets or sets the abnormal symptoms that were seen with the legs.
        /// </summary>
        public string LegProblemsDetails = "";
        /// <summary>
        /// Gets or sets a flag that indicates there are unusual problems seen with the beak.
        /// </summary>
        public YesNoNull BeakProblems = YesNoNull.Null;
        /// <summary>
        /// Gets or sets the abnormal symptoms that were seen with the beak.
        /// </summary>
        public string BeakProblemsDetails = "";
        /// <summary>
        /// Gets or sets a flag that indicates birds are gasping for air, clicking sounds can be heard, or mucus is seen in the beak area when the bird breathes.
        /// </summary>
        public YesNoNull RespiratoryProblems = YesNoNull.Null;
        /// <summary>
        /// Gets or sets the abnormal respiratory detected.
        /// </summary>
        public string RespiratoryProblemsDetails = "";
        /// <summary>
        /// Gets or sets a flag that a change in behaviour was noticed in some of the birds.
        /// </summary>
        public YesNoNull BehaviourProblems = YesNoNull.Null;
        /// <summary>
        /// Gets or sets the symptoms that were observed with the juveniles, adults, or breeders.
        /// </summary>
        public string BehaviourProblemsDetails = "";
        /// <summary>
        /// Gets or sets a flag that indicates birds seem diverted from their normal productive activities, such as not laying eggs, or not performing routine activities that they are expected to.
        /// </summary>
        public YesNoNull ProductivityProblems = YesNoNull.Null;
        /// <summary>
        /// Gets or sets the symptoms that were observed with the lack, or lessened, production behaviour.
        /// </summary>
        public string ProductivityProblemsDetails = "";
        /// <summary>
        /// Gets or sets a flag that indicates there was some other unusual symptom that was observed among the birds.
        /// </summary>
        public YesNoNull OtherProblems = YesNoNull.Null;
        /// <summary>
        /// Gets or sets the details associated with the symptom that wasn't accounted for in other catagories.
        /// </summary>
        public string OtherProblemsDetails = "";
        /// <summary>
        /// Gets or sets a flag that died birds have been observed.
        /// </summary>
        public YesNoNull MortalitySeen = YesNoNull.Null;
        /// <summary>
        /// Gets or sets the details of the mortality, when dead birds were observed or found.
        /// </summary>
        public string MortalityDetails = "";
        /// <summary>
        /// Gets or sets a flag that indicates birds have experienced diarrhea.
        /// </summary>
        public YesNoNull DiarrheaSeen = YesNoNull.Null;
        /// <summary>
        /// Gets or sets the details about the diarrhea that was observed, and the symptoms that were seen.
        /// </summary>
        public string DiarrheaDetails = "";
        /// <summary>
        /// Gets or sets a flag that indicates the body or limbs of the birds seems to swell, or inflate, in some regions.
        /// </summary>
        public YesNoNull SwellingSeen = YesNoNull.Null;
        /// <summary>
        /// Gets or sets the details of the swelling that was observed, along with the regions that became swollen (for example, only the eyes or wattles).
        /// </summary>
        public string SwellingDetails = "";
        /// <summary>
        /// Gets or sets a flag that indicates the birds have lost feathers, either by falling out due to natural means, or having them ripped out in an abnormal fashion.
        /// </summary>
        public YesNoNull FeatherLossSeen = YesNoNull.Null;
        /// <summary>
        /// Gets or sets the details on the kind of feather loss that is being observed among the birds, and how bad the loss is; some areas, or all feather, and how long it lasted.
        /// </summary>
        public string FeatherLossDetails = "";
        /// <summary>
        /// Gets or sets a flag that indicates the droppings are looking wetter than normal in the birds housing conditions.
        /// </summary>
        public YesNoNull WetLitterSeen = YesNoNull.Null;
        /// <summary>
        /// Gets or sets a flag that indicates the birds show increased signs of drinking more water over the normal average.
        /// </summary>
        public YesNoNull ThirstSeen = YesNoNull.Null;
        /// <summary>
        /// Gets or sets a flag that indicates some birds have vomitted (or are retching like when they are expecting to vomit) after eating.
        /// </summary>
        public YesNoNull VomittingSeen = YesNoNull.Null;
        /// <summary>
        /// Gets or sets a flag if normal/none of the above signs were seen among the birds.
        /// </summary>
        public YesNoNull NoSignsSeen = YesNoNull.Null;
        /// <summary>
        /// Gets or sets an associated list of photos pertaining to the consultation.
        /// </summary>
        public List<Photo> Photos = new List<Photo>();
        /// <summary>
        /// Gets or sets the index number, zero based, of the currently selected photo, or a negative value if none is selected, does not point to a valid photo object, or no photos exist.
        /// </summary>
        public int SelectedPhotoIndex = -1;


        /// <summary>
        /// Gets or sets the Application ID (AppID) of this users installed app. This is used to differiate the user when working with the cloud system.
        /// </summary>
        public string AppID = "";
        /// <summary>
        /// Gets or sets the ID of this consultation. Conslutations are identified from the CreateRandomKey utility, using alphabetical values.
        /// </summary>
        public string ConsultID = "";
        /// <summary>
        /// Gets or sets the name of the person making the request.
        /// </summary>
        public string SenderName = "";
        /// <summary>
        /// Gets or sets the email address to send the request to, and recieve a response.
        /// </summary>
        public string SendToEmail = "";
        /// <summary>
        /// Gets or sets the phone number to send a text messages to, upon recieving a response.
        /// </summary>
        public string ReplyAlertPhoneNo = "";
        /// <summary>
        /// Gets or sets a flag that a response has been recieved.
        /// </summary>
        public bool ReplyRecieved = false;
        /// <summary>
        /// Gets or sets the HTML response text, as recieved from the consultation reply.
        /// </summary>
        public string ReplyHTMLMessage = "";
        /// <summary>
        /// Gets or sets the date that the response was sent from the specialist.
        /// </summary>
        public DateTime DateRecieved = new DateTime();
        /// <summary>
        /// Gets or sets if the user has viewed the introductional page of this consult drafting. This is a one time flag, that is set only if the user has viewed the introduction page and tapped Next to continue.
        /// </summary>
        public bool ViewedIntroduction = false;
        /// <summary>
        /// Gets the Consultation Flipper current, or last active page, for when the consult is read back in from a disk file.
        /// </summary>
        internal int CurrentPage = 0;
        /// <summary>
        /// Gets the scroll positions of the form pages.
        /// </summary>
        internal List<int> ScrollPositions = new List<int>();
        /// <summary>
        /// Gets if changes have been made to this consultation class, since the last time the file was created, opened, or saved.
        /// </summary>
        internal bool ChangesMade = false;
        /// <summary>
        /// Gets or sets if the form is loading its content with the consult data. This is a sanity check flag.
        /// </summary>
        internal bool IsLoading = false;
        /// <summary>
        /// Gets the outgoing Web Intent token data, delimited by ~.
        /// </summary>
        internal string PostIntent = "";
        

        /// <summary>
        /// Initializes a new instance of the Consult class.
        /// </summary>
        public Consult()
        {
            // Fills every field with defaults, including a new random ConsultID, the current time,
            // and the sender details from App.Settings.
            Reset();
        }
        /// <summary>
        /// Initializes a new instance of the Consult class, given a packaged string representing the saved consultations properties.
        /// </summary>
        /// <param name="Data"></param>
        public Consult(string Data)
        {
            // Invalid data does not throw. FromString resets the object instead, giving a new
            // draft with a fresh ConsultID.
            FromString(Data);
        }
        /// <summary>
        /// Verifies that vital information is availale before sending the message.
        /// </summary>
        public bool Validate()
        {
            // Checks run in order. Only the first missing field is reported, and only emptiness is
            // checked.
            if(string.IsNullOrEmpty(ProblemDescription))
            {
                Utility.Notify("Please, enter the problem description in Step 1.");
                return false;
            }
            if(string.IsNullOrEmpty(SenderName))
            {
                Utility.Notify("Please, indicate your name or username.");
                return false;
            }
            if(string.IsNullOrEmpty(SendToEmail))
            {
                Utility.Notify("Please, specify a valid email address to send your request and recieve a response.");
                return false;
            }
            
            return true;
        }

        #region File Access
        /// <summary>
        /// Opens a Consult message file given an absolute path to where it is located.
        /// </summary>
        /// <param name="Path"></param>
        public static Consult OpenFile(string Path)
        {
            // Read errors propagate from here. Data that fails to parse yields a reset consult
            // rather than an exception.
            return new Consult(System.IO.File.ReadAllText(Path));
        }
        /// <summary>
        /// Opens a Consult message file given an absolute path to where it is located.
        /// </summary>
        /// <param name="Path"></param>
        public bool Open(string Path)
        {
            try
            {
                // Returns false if the read or the parse fails. After a parse failure, this object
                // has already been reset.
                return FromString(System.IO.File.ReadAllText(Path));
            }
            catch { return false; }
        }
        /// <summary>
        /// Saves a Consult message file to the default consultation folder path.
        /// </summary>
        public bool Save()
        {
            return SaveTo(Path);
        }
        /// <summary>
        /// Saves a Consult message file to the specified absolute path.
        /// </summary>
        /// <param name="Path"></param>
        public bool SaveTo(string Path)
        {
            try
            {
                // DateModified is set before serialising so the file holds the new time.
                // ChangesMade is cleared only after the write succeeds, so the value written to
                // the file is the one from before this save. FromString ignores that stored value
                // anyway.
                DateModified = DateTime.Now;
                System.IO.File.WriteAllText(Path, ToString());
                ChangesMade = false;
                return true;
            }
            catch { return false; }
        }
        #endregion File Access

        /// <summary>
        /// Gets the scroll position of the page with respect to X and Y coordinates.
        /// </summary>
        /// <param name="Page"></param>
        public Point GetScrollPosition(ConsultFlipperAdapter.ConsultSteps Page)
        {
            // ScrollPositions is indexed by page number. Reset creates seven entries, so a page
            // value above 6 throws. Only Y is kept, so X is always 0.
            return new Point(0, ScrollPositions[(int)Page]);
        }
        /// <summary>
        /// Sets the scroll position of the page for given scroll location with respect to X and Y coordinates.
        /// </summary>
        /// <param name="Page"></param>
        /// <param name="ScrollX"></param>
        /// <param name="ScrollY"></param>
        public void SetScrollPosition(ConsultFlipperAdapter.ConsultSteps Page, int ScrollX, int ScrollY)
        {
            // ScrollX is not stored.
            ScrollPositions[(int)Page] = ScrollY;
        }

        /// <summary>
        /// Puts all relative consultation data into one delimited string, with photo base64 data.
        /// </summary>
        /// <param name="IncludePhotos"></param>
        internal string ToText(bool IncludePhotos = true)
        {
            // The position of each entry is the file format. FromString reads fields by fixed
            // index, from 0 for ProblemDescription to 71 for PostIntent, so any added, removed or
            // reordered field must be changed in both places. Entries are joined with '±', so a
            // value containing '±' would shift every later field. YesNoNull and status values are
            // written as their int values, so those enum numbers must not change.
            List<string> Data = new List<string>();

            //Client Supplied Data
            Data.Add(ProblemDescription);
            Data.Add(BirdType);
            Data.Add(BirdAge);
            Data.Add(FlockSize);
            Data.Add(((int)MultiAge).ToString());
            Data.Add(((int)MixedFlock).ToString());
            Data.Add(MixedFlockAnimals);
            Data.Add(OtherHousing);
            Data.Add(OtherFeedType);
            Data.Add(OtherWaterSource);
            Data.Add(CountryLocated);
            Data.Add(CurrentWeather);
            Data.Add(((int)Depression).ToString());
            Data.Add(((int)Weakness).ToString());
            Data.Add(((int)Emaciation).ToString());
            Data.Add(((int)RuffledFeathers).ToString());
            Data.Add(((int)Unthriftiness).ToString());
            Data.Add(((int)PoorGrowth).ToString());
            Data.Add(((int)Anorexia).ToString());
            Data.Add(((int)Lethargy).ToString());
            Data.Add(((int)Huddling).ToString());
            Data.Add(((int)EyeProblems).ToString());
            Data.Add(EyeProblemsDetails);
            Data.Add(((int)SkinProblems).ToString());
            Data.Add(SkinProblemsDetails);
            Data.Add(((int)LegProblems).ToString());
            Data.Add(LegProblemsDetails);
            Data.Add(((int)BeakProblems).ToString());
            Data.Add(BeakProblemsDetails);
            Data.Add(((int)RespiratoryProblems).ToString());
            Data.Add(RespiratoryProblemsDetails);
            Data.Add(((int)BehaviourProblems).ToString());
            Data.Add(BehaviourProblemsDetails);
            Data.Add(((int)ProductivityProblems).ToString());
            Data.Add(ProductivityProblemsDetails);
            Data.Add(((int)OtherProblems).ToString());
            Data.Add(OtherProblemsDetails);
            Data.Add(((int)MortalitySeen).ToString());
            Data.Add(MortalityDetails);
            Data.Add(((int)DiarrheaSeen).ToString());
            Data.Add(DiarrheaDetails);
            Data.Add(((int)SwellingSeen).ToString());
            Data.Add(SwellingDetails);
            Data.Add(((int)FeatherLossSeen).ToString());
            Data.Add(FeatherLossDetails);
            Data.Add(((int)WetLitterSeen).ToString());
            Data.Add(((int)ThirstSeen).ToString());
            Data.Add(((int)VomittingSeen).ToString());
            Data.Add(((int)NoSignsSeen).ToString());
            // The slot is kept even without photos so the later indexes stay aligned.
            if (IncludePhotos)
                Data.Add(PhotoListToString(Photos));
            else
                Data.Add("");
            Data.Add(SelectedPhotoIndex.ToString());

            //Internal Parameters
            Data.Add(AppID);
            Data.Add(ConsultID);
            // MessageStatus values are stored as numbers, Draft = 0 to Replied = 4, so renumbering
            // them would change the meaning of saved files.
            Data.Add(((int)Status).ToString());
            // Dates and booleans use ToString and are read back with Parse, both under the current
            // culture. Dates therefore round-trip only while that culture's format stays the same.
            Data.Add(DateCreated.ToString());
            Data.Add(DateModified.ToString());
            Data.Add(DateSent.ToString());
            Data.Add(SenderName);
            Data.Add(SendToEmail);
            Data.Add(ReplyAlertPhoneNo);
            Data.Add(ReplyRecieved.ToString());
            Data.Add(ReplyHTMLMessage);
            Data.Add(DateRecieved.ToString());
            Data.Add(ViewedIntroduction.ToString());

            //UI Parameters
            Data.Add(HousingSelectIndex.ToString());
            Data.Add(FeedSelectIndex.ToString());
            Data.Add(WaterSelectIndex.ToString());
            Data.Add(CurrentPage.ToString());
            // Scroll offsets are joined with ',' inside this single field.
            Data.Add(Utility.ListToString(ScrollPositions, ","));
            Data.Add(ChangesMade.ToString());

            //Defaulted Parameters
            Data.Add(IsLoading.ToString());
            Data.Add(PostIntent);

            //Finish
            return Utility.ListToString(Data, "±");        
        }

        #region Cast Functions
        /// <summary>
        /// Puts all relative consultation data into one delimited string, with photo base64 data.
        /// </summary>
        public new string ToString()
        {
            return ToText();
        }
        /// <summary>
        /// Extracts the consultation data from a delimited string form.
        /// </summary>
        /// <param name="Data"></param>
        public bool FromString(string Data)
        {
            try
            {
                // Any missing field, bad number, bad date or bad boolean throws and lands in the
                // reset below, so nothing partly read is kept.
                List<string> DataList = Utility.ListFromString(Data, "±");

                ProblemDescription = DataList[0];
                BirdType = DataList[1];
                BirdAge = DataList[2];
                FlockSize = DataList[3];
                MultiAge = (YesNoNull)int.Parse(DataList[4]);
                MixedFlock = (YesNoNull)int.Parse(DataList[5]);
                MixedFlockAnimals = DataList[6];
                OtherHousing = DataList[7];
                OtherFeedType = DataList[8];
                OtherWaterSource = DataList[9];
                CountryLocated = DataList[10];
                CurrentWeather = DataList[11];
                Depression = (YesNoNull)int.Parse(DataList[12]);
                Weakness = (YesNoNull)int.Parse(DataList[13]);
                Emaciation = (YesNoNull)int.Parse(DataList[14]);
                RuffledFeathers = (YesNoNull)int.Parse(DataList[15]);
                Unthriftiness = (YesNoNull)int.Parse(DataList[16]);
                PoorGrowth = (YesNoNull)int.Parse(DataList[17]);
                Anorexia = (YesNoNull)int.Parse(DataList[18]);
                Lethargy = (YesNoNull)int.Parse(DataList[19]);
                Huddling = (YesNoNull)int.Parse(DataList[20]);
                EyeProblems = (YesNoNull)int.Parse(DataList[21]);
                EyeProblemsDetails = DataList[22];
                SkinProblems = (YesNoNull)int.Parse(DataList[23]);
                SkinProblemsDetails = DataList[24];
                LegProblems = (YesNoNull)int.Parse(DataList[25]);
                LegProblemsDetails = DataList[26];
                BeakProblems = (YesNoNull)int.Parse(DataList[27]);
                BeakProblemsDetails = DataList[28];
                RespiratoryProblems = (YesNoNull)int.Parse(DataList[29]);
                RespiratoryProblemsDetails = DataList[30];
                BehaviourProblems = (YesNoNull)int.Parse(DataList[31]);
                BehaviourProblemsDetails = DataList[32];
                ProductivityProblems = (YesNoNull)int.Parse(DataList[33]);
                ProductivityProblemsDetails = DataList[34];
                OtherProblems = (YesNoNull)int.Parse(DataList[35]);
                OtherProblemsDetails = DataList[36];
                MortalitySeen = (YesNoNull)int.Parse(DataList[37]);
                MortalityDetails = DataList[38];
                DiarrheaSeen = (YesNoNull)int.Parse(DataList[39]);
                DiarrheaDetails = DataList[40];
                SwellingSeen = (YesNoNull)int.Parse(DataList[41]);
                SwellingDetails = DataList[42];
                FeatherLossSeen = (YesNoNull)int.Parse(DataList[43]);
                FeatherLossDetails = DataList[44];
                WetLitterSeen = (YesNoNull)int.Parse(DataList[45]);
                ThirstSeen = (YesNoNull)int.Parse(DataList[46]);
                VomittingSeen = (YesNoNull)int.Parse(DataList[47]);
                NoSignsSeen = (YesNoNull)int.Parse(DataList[48]);
                // Field 49 is empty when the text was built with IncludePhotos false.
                Photos = PhotoListFromString(DataList[49]);
                SelectedPhotoIndex = int.Parse(DataList[50]);

                AppID = DataList[51];
                ConsultID = DataList[52];
                Status = (MessageStatus)int.Parse(DataList[53]);
                DateCreated = DateTime.Parse(DataList[54]);
                DateModified = DateTime.Parse(DataList[55]);
                DateSent = DateTime.Parse(DataList[56]);
                SenderName = DataList[57];
                SendToEmail = DataList[58];
                ReplyAlertPhoneNo = DataList[59];
                ReplyRecieved = bool.Parse(DataList[60]);
                ReplyHTMLMessage = DataList[61];
                DateRecieved = DateTime.Parse(DataList[62]);
                ViewedIntroduction = bool.Parse(DataList[63]);

                HousingSelectIndex = int.Parse(DataList[64]);
                FeedSelectIndex = int.Parse(DataList[65]);
                WaterSelectIndex = int.Parse(DataList[66]);
                CurrentPage = int.Parse(DataList[67]);
                ScrollPositions = Utility.NumericListFromString(DataList[68], ",");
                ChangesMade = bool.Parse(DataList[69]);

                IsLoading = bool.Parse(DataList[70]);
                PostIntent = DataList[71];

                // A freshly read consult always starts with no unsaved changes, whatever field 69
                // held.
                ChangesMade = false;
                return true;
            }
            catch (Exception)
            {
                // A failed read replaces all data with defaults, including a new ConsultID and
                // DateCreated, so the object then points at a different file path.
                Reset();
                return false;
            }
        }
        #endregion Cast Functions

        /// <summary>
        /// Resets all data to defaults.        
        /// </summary>
        public void Reset()
        {
            //Client Supplied Data
            ProblemDescription = "";
            BirdType = "";
            BirdAge = "";
            FlockSize = "";
            MultiAge = YesNoNull.Null;
            MixedFlock = YesNoNull.Null;
            MixedFlockAnimals = "";
            OtherHousing = "";
            OtherFeedType = "";
            OtherWaterSource = "";
            CountryLocated = "";
            CurrentWeather = "";

            Depression = YesNoNull.Null;
            Weakness = YesNoNull.Null;
            Emaciation = YesNoNull.Null;
            RuffledFeathers = YesNoNull.Null;
            Unthriftiness = YesNoNull.Null;
            PoorGrowth = YesNoNull.Null;
            Anorexia = YesNoNull.Null;
            Lethargy = YesNoNull.Null;
            Huddling = YesNoNull.Null;
            EyeProblems = YesNoNull.Null;
            EyeProblemsDetails = "";
            SkinProblems = YesNoNull.Null;
            SkinProblemsDetails = "";
            LegProblems = YesNoNull.Null;
            LegProblemsDetails = "";
            BeakProblems = YesNoNull.Null;
            BeakProblemsDetails = "";
            RespiratoryProblems = YesNoNull.Null;
            RespiratoryProblemsDetails = "";
            BehaviourProblems = YesNoNull.Null;
            BehaviourProblemsDetails = "";
            ProductivityProblems = YesNoNull.Null;
            ProductivityProblemsDetails = "";
            OtherProblems = YesNoNull.Null;
            OtherProblemsDetails = "";
            MortalitySeen = YesNoNull.Null;
            MortalityDetails = "";
            DiarrheaSeen = YesNoNull.Null;
            DiarrheaDetails = "";
            SwellingSeen = YesNoNull.Null;
            SwellingDetails = "";
            FeatherLossSeen = YesNoNull.Null;
            FeatherLossDetails = "";
            WetLitterSeen = YesNoNull.Null;
            ThirstSeen = YesNoNull.Null;
            VomittingSeen = YesNoNull.Null;
            NoSignsSeen = YesNoNull.Null;
            Photos = new List<Photo>();
            SelectedPhotoIndex = -1;

            //Internal Parameters
            AppID = App.Settings.AppID;
            // A six-letter random ID, combined with DateCreated in FileTitle.
            ConsultID = Utility.CreateRandomKey(6, Utility.KeyTypes.Alphabetical);
            Status = MessageStatus.Draft;
            DateCreated = DateTime.Now;
            DateModified = DateTime.Now;
            // The default DateTime means "not sent" to IsSent.
            DateSent = new DateTime();
            SenderName = App.Settings.RegisterName;
            SendToEmail = App.Settings.RegisterEmail;
            ReplyAlertPhoneNo = App.Settings.RegisterPhone;
            ReplyRecieved = false;
            ReplyHTMLMessage = "";
            DateRecieved = new DateTime();
            ViewedIntroduction = false;

            //UI Parameters
            HousingSelectIndex = -1;
            FeedSelectIndex = -1;
            WaterSelectIndex = -1;
            CurrentPage = 0;
            // One scroll offset for each of the seven form pages.
            ScrollPositions = new List<int>() { 0, 0, 0, 0, 0, 0, 0 };
            ChangesMade = false;

            //Defaulted Parameters
            IsLoading = false;
            PostIntent = "";
        }
        /// <summary>
        /// Translates a message status into a human readable string.
        /// </summary>
        /// <param name="FromStatus"></param>
        public static string ToStatusName(MessageStatus FromStatus)
        {
            // Statuses outside the five cases map to "".
            switch(FromStatus)
            {
                case MessageStatus.Draft:
                    return "Draft";
                case MessageStatus.Sending:
                    return "Sending";
                case MessageStatus.SendingOK:
                    return "Sent (Awaiting Reply)";
                case MessageStatus.SendingFailed:
                    return "Sending Failed!";
                case MessageStatus.Replied:
                    return "Replied";
            }
            return "";
        }
        /// <summary>
        /// Translates a string into its equivalent message status. This is the inverse of ToStatusName.
        /// </summary>
        /// <param name="StatusName"></param>
        public static MessageStatus FromStatusName(string StatusName)
        {
            // Matching is exact and case-sensitive. Any unknown text maps to Draft.
            switch (StatusName)
            {
                case "Draft":
                    return MessageStatus.Draft;
                case "Sending":
                    return MessageStatus.Sending;
                case "Sent (Awaiting Reply)":
                    return MessageStatus.SendingOK;
                case "Sending Failed!":
                    return MessageStatus.SendingFailed;
                case "Replied":
                    return MessageStatus.Replied;
            }
            return MessageStatus.Draft;
        }
        /// <summary>
        /// Creates a web service post intent.
        /// </summary>
        /// <param name="FromConsultation"></param>
        internal static Web.WriteIntent CreatePostIntent(Consult FromConsultation)
        {
            // Any failure, such as a PostIntent with fewer than three '~' fields or a field 2 that
            // is not a date, returns null instead of throwing.
            try
            {
                //Compress and cache the consult photos.
                App.CompressAndCacheConsultPhotos(FromConsultation);

                //Package the Consultation as a Record (Database)
                List<string> TokenParam = Utility.ListFromString(FromConsultation.PostIntent, "~");
                // PostIntent holds '~'-separated fields: [0] is the token sent as parameter "2",
                // [1] is packaged into the DATA payload, and [2] must parse as a date.
                string Token = TokenParam[0];
                DateTime ServerTime = DateTime.Parse(TokenParam[2]);
                // The payload joins the app state, token field 1 and the full serialised consult,
                // photos included, with '|', and then passes it through Web.Package.
                string StateParam = Web.Package(App.GetState() + "|" + TokenParam[1] + "|" + FromConsultation.ToString());
                Web.WriteIntent WriteMessage = new Web.WriteIntent()
                {
                    ID = "PDC_SERVER",
                    Authentication = "YOUR_SERVER_PASSWORD",
                    DateID = "DATE",
                    IndexID = "ITEM_INDEX",
                    UpdateDates = true,
                    UpdateIndex = true,
                    WriteKeys = new List<string>() { "1", "2", "3", "4", "5" },
                    FindKeys = null,
                    Action = Web.IntentActions.WriteRecord,
                    FindMethod = Web.ReadPattern.MatchAll
                };
                // Parameter keys "1" to "5" must match WriteKeys above.
                WriteMessage.Parameters.Add(new Web.IntentParameter("1", "ID", App.Settings.AppID));
                WriteMessage.Parameters.Add(new Web.IntentParameter("2", "TOKEN", Token));
                WriteMessage.Parameters.Add(new Web.IntentParameter("3", "TYPE", (int)Web.PacketTypes.Consultation_Message));
                WriteMessage.Parameters.Add(new Web.IntentParameter("4", "DATA", StateParam));
                WriteMessage.Parameters.Add(new Web.IntentParameter("5", "DELIVERED", false));
                return WriteMessage;
            }
            catch { return null; }
        }

        /// <summary>
        /// Takes a list of photos, and puts them together into a unified string with δ delimiters.
        /// </summary>
        /// <param name="List"></param>
        private string PhotoListToString(List<Photo> List)
        {
            string Data = "";
            foreach(Photo P in List)
            {
                // Photos are joined with 'δ' between entries and no leading separator, so an empty
                // list gives "". Photo text must contain neither 'δ' nor '±', or the fields will
                // split wrongly.
                Data += ((string.IsNullOrEmpty(Data) ? "" : "δ") + P.ToString());
            }
            return Data;
        }
        /// <summary>
        /// Takes a packaged string of photos, and extracts them into a list of photo classes.
        /// </summary>
        /// <param name="Source"></param>
        private List<Photo> PhotoListFromString(string Source)
        {
            List<Photo> Data = new List<Photo>();
            // Each 'δ'-separated piece is passed to the Photo string constructor.
            foreach(string s in Utility.ListFromString(Source, "δ"))
            {
                Data.Add(new Photo(s));
            }
            return Data;
        }

        /// <summary>
        /// Defines standard consultation messaging statuses.
        /// </summary>
        public enum MessageStatus : int { Draft = 0, Sending = 1, SendingOK = 2, SendingFailed = 3, Replied = 4 }
    }
}
