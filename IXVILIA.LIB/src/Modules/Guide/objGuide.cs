/*
 * Holds one entry as an id, title, display type, URL, image index and selection flag; the
 * parameterless constructor leaves the strings null, the index 0 and the flag false.
 */
using System;

namespace IXVILIA.LIB.Modules.Guide
{
    public class objGuide
    {
        public String Id { get; set; }

        public String Title { get; set; }

        public String TypeDisplay { get; set; }

        public String Url { get; set; }

        public int ImageIndex { get; set; }


        public bool IsSelect { get; set; }

        public objGuide()
        {
        }

        /// <summary>
        /// Sets all six properties in one call, storing each value as given, null included.
        /// </summary>
        public objGuide(string Id, string Title, string TypeDisplay, string Url, int ImageIndex, bool isSelect)
        {
            this.Id = Id;
            this.Title = Title;
            this.TypeDisplay = TypeDisplay;
            this.Url = Url;
            this.ImageIndex = ImageIndex;
            IsSelect = isSelect;
        }

    }
}
