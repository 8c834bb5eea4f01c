/*
 * Copies the bundled .wav assets from the "wavs" asset folder into the "hearcoach" external files
 * directory on a background thread. The game start screen later plays a sound from that directory
 * by path. A file whose name is already present there is skipped, so a later run copies only the
 * missing ones.
 */
using System;
using Android.App;
using Android.OS;
using Android.Content.Res;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using HearCoachLogic;
using Android.Gestures;
using Android.Util;

namespace HearCoachUI_MonoDroid
{
    public class FileCopyTask : AsyncTask
    {
        private Activity Activity { get; set; }
        public FileCopyTask (Activity activity)
        {
            this.Activity = activity;
        }

        private void CopyWavFileSToSDCard ()
        {
            bool firstRun = true; // ensures that progress is only published once per run.
            foreach (string s in Activity.Assets.List("wavs")) {
                if (s.Contains (".wav")) {
                    using (Stream stream = Activity.Assets.Open ("wavs/" + s)) {
                        Console.WriteLine (Activity.BaseContext.GetExternalFilesDir("hearcoach").AbsolutePath);
                        if (!(System.IO.File.Exists (Path.Combine (Activity.BaseContext.GetExternalFilesDir("hearcoach").AbsolutePath, s))))
                        {
                            // Progress is published just before the first file that actually needs
                            // copying, so a run with nothing to copy publishes none.
                            if (firstRun) {
                                firstRun = false;
                                PublishProgress (null);
                            }
                            using (FileStream fileStream = System.IO.File.OpenWrite (Path.Combine (Activity.BaseContext.GetExternalFilesDir("hearcoach").AbsolutePath, s))) {
                                stream.CopyTo (fileStream);
                            }
                        }
                    }
                }
            }
        }

        protected override void OnPreExecute ()
        {
            base.OnPreExecute ();
        }

        // The parameters of the AsyncTask.
        protected override Java.Lang.Object DoInBackground (params Java.Lang.Object[] @params)
        {
            CopyWavFileSToSDCard ();
            // The bool result is returned wrapped as a Java object, as the AsyncTask override
            // requires.
            return true;
        }
    }
}
