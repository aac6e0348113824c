/*
 * Holds one biosecurity topic read from a '|'-separated record and writes it back in the same
 * five-field layout. The description and the joined bullet list pass through Utility's distort and
 * undistort routines. Display helpers give a sentence-ending preview of long descriptions and a
 * newline-joined bullet list.
 */
using System;
using System.Collections.Generic;
using Android.Widget;
using Android.App;
using Android.Content.Res;
using System.Security.Cryptography.X509Certificates;
using BelroDex;
using System.Security.Cryptography;
using Java.Security;
using Java.Net;
using Javax.Net.Ssl;
using Android.Views;

namespace BelroDex
{
    public class BiosecurityTopic : Java.Lang.Object
    {
        public string Title { get; private set; } = "";
        public string Description { get; internal set; } = "";
        public string SubTopic { get; internal set; } = "";
        public List<string> BulletPoints { get; internal set; } = new List<string>();
        public int Photos { get; private set; }

        public BiosecurityTopic()
        {
            //no string = no constructor
        }

        /// <summary>
        /// Fields are Title, distorted Description, SubTopic, distorted ';'-joined bullets and an
        /// integer photo count. A null or empty record leaves every property at its default. Fewer
        /// than five fields, or a non-numeric count, throws.
        /// </summary>
        public BiosecurityTopic(string Data)
        {
            if (!string.IsNullOrEmpty(Data))
            {
                string[] all = Data.Split(char.Parse("|"));
                Title = all[0];
                Description = Utility.UnDistortText(all[1]);
                SubTopic = all[2];
                BulletPoints = Utility.ListFromString(Utility.UnDistortText(all[3]), ";");
                Photos = int.Parse(all[4]);
            }
        }

        public bool HasDescriptionPreview()
        {
            if (Description.Length > 300) { return true; }
            return false;
        }

        public string DescriptionPreview()
        {
            if (HasDescriptionPreview())
            {
                try
                {
                    string sample = "";
                    // Each "i.e." becomes one character, so its dots can't end the preview. The
                    // 300 and 450 limits then apply to this shortened text.
                    string Description = this.Description.Replace("i.e.", "±");
                    var endIndex = Description.IndexOf(".", 300);
                    // Example: a first dot at 320 gives the first 321 characters. If that dot is
                    // past 450 or missing, the preview ends at the last dot before 300, and is
                    // empty when there is none.
                    if (endIndex > 450 || endIndex == -1)
                    {
                        endIndex = Description.Substring(0, 300).LastIndexOf(".");
                        sample = Description.Substring(0, endIndex + 1);
                    }
                    else
                    {
                        sample = Description.Substring(0, endIndex + 1);
                    }
                    Description = Description.Replace("±", "i.e.");
                    sample = sample.Replace("±", "i.e.");
                    return sample;
                }
                catch
                {
                    return Description;
                }
            }
            return Description;
        }

        public string AllBulletPoints()
        {
            string output = "";
            foreach (string b in BulletPoints)
            {
                // Every point, the last included, ends with a newline, and an empty list gives "".
                output += b + "\n";
            }
            return output;
        }

        public string ToString()
        {
            // Uses the string constructor's field order, so that constructor can read the output
            // back.
            return Title + "|"
                + Utility.DistortText(Description) + "|"
                + SubTopic + "|"
                + Utility.DistortText(Utility.ListToString(BulletPoints, ";")) + "|"
                + Photos.ToString();
        }
    }
}
