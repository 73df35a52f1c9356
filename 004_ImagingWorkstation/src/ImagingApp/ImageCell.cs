/*
 * Holds the descriptive data for one image entry: its database keys, archive date, path and
 * file-name strings, eye side, note and selection flag. The class has no logic beyond its
 * constructor. Each property reads and writes its backing field directly, with no checks or change
 * events.
 */
using System;

namespace ImagingApp
{
    public class ImageCell
    {
        private int idx;
        private Int64 lPKImageType;
        private Int64 lPKImagePart;
        private Int64 lPKImage;
        private Int64 lPKDoctor;
        private Int64 lPKPatient;
        private DateTime dtArchiveDate;
        private string sImagePath;
        private string sRelativePath;
        private string sFileName;
        private EyeType eyetype;
        private bool bSelected;
        private string sNote;

        /// <summary>
        /// Index starts at -1 rather than 0, so a new cell can be told apart from one placed at
        /// position 0. bSelected starts false. The other fields keep their type defaults: the Int64
        /// keys 0, ArchiveDate DateTime.MinValue, the strings null and eyetype the enum's zero
        /// value.
        /// </summary>
        public ImageCell()
        {
            idx = -1;
            bSelected = false;
        }
        public int Index
        {
            get
            {
                return idx;
            }
            set
            {
                idx = value;
            }
        }

        public Int64 PKImageType
        {
            get
            {
                return lPKImageType;
            }
            set
            {
                lPKImageType = value;
            }
        }

        public Int64 PKImagePart
        {
            get
            {
                return lPKImagePart;
            }
            set
            {
                lPKImagePart = value;
            }
        }

        public Int64 PKImage
        {
            get
            {
                return lPKImage;
            }
            set
            {
                lPKImage = value;
            }
        }

        public Int64 PKDoctor
        {
            get
            {
                return lPKDoctor;
            }
            set
            {
                lPKDoctor = value;
            }
        }

        public Int64 PKPatient
        {
            get
            {
                return lPKPatient;
            }
            set
            {
                lPKPatient = value;
            }
        }

        public DateTime ArchiveDate
        {
            get
            {
                return dtArchiveDate;
            }
            set
            {
                dtArchiveDate = value;
            }
        }

        public string ImagePath
        {
            get
            {
                return sImagePath;
            }
            set
            {
                sImagePath = value;
            }
        }

        public string RelativePath
        {
            get
            {
                return sRelativePath;
            }
            set
            {
                sRelativePath = value;
            }
        }

        public string FileName
        {
            get
            {
                return sFileName;
            }
            set
            {
                sFileName = value;
            }
        }

        /// <summary>
        /// The property name differs from its field only in the case of one letter. Code that binds
        /// or reflects on property names must use "eyeType" exactly.
        /// </summary>
        public EyeType eyeType
        {
            get
            {
                return eyetype;
            }
            set
            {
                eyetype = value;
            }
        }
        /// <summary>
        /// Setting Selected changes only this field. Nothing is notified, so any display of the
        /// selection must be refreshed by the caller.
        /// </summary>
        public bool Selected
        {
            get
            {
                return bSelected;
            }
            set
            {
                bSelected = value;
            }
        }

        public string Note
        {
            get
            {
                return sNote;
            }
            set
            {
                sNote = value;
            }
        }
    }
}
