/*
 * Shows an about screen. OnCreate inflates the layout, sets up the toolbar with an Up arrow,
 * writes the installed package's version name into the version text, and makes two text views act
 * as links. Tapping the GitHub text opens a readme chosen by the current culture. Tapping the
 * licence text starts HelpActivity. The Up button closes the screen with a canceled result.
 */
using Android.App;
using Android.OS;
using AndroidX.AppCompat.App;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Android.Net;
using System.Globalization;
using System;
using Android.Content;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;

namespace App.Calendar
{
    [Activity(Label = "ActivityAbout")]
    class AboutActivity : AppCompatActivity
    {
        private TextView textViewGithub;
        private TextView textViewLicence;
        private TextView textViewVersion;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.Activity_About);

            Toolbar toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);

            SetSupportActionBar(toolbar);

            SupportActionBar.Title = GetString(Resource.String.name_help_about);
            SupportActionBar.SetDisplayShowTitleEnabled(true);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            textViewVersion = FindViewById<TextView>(Resource.Id.tvVersion);

            // Flags 0 requests only basic package info, and the version name comes from the
            // installed package.
            Android.Content.PM.PackageInfo packageInfo = PackageManager.GetPackageInfo(PackageName, 0);
            string versionName = packageInfo.VersionName;

            // The layout text holds a {_version_} placeholder that is swapped for the version
            // name; without the placeholder the text stays as laid out.
            textViewVersion.Text = textViewVersion.Text.Replace(@"{_version_}", versionName);

            textViewGithub = FindViewById<TextView>(Resource.Id.tvGithub);
            textViewGithub.Click += GithubLinkClick;

            textViewLicence = FindViewById<TextView>(Resource.Id.tvLicence);
            textViewLicence.Click += OpenLicence;
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
        }

        protected override void OnResume()
        {
            base.OnResume();
        }

        protected override void OnPause()
        {
            base.OnPause();
        }

        /// <summary>
        /// Go to github
        /// </summary>
        private void GithubLinkClick(object sender, EventArgs e)
        {
            // open association app
            Android.Net.Uri uri;
            // Only a culture whose name lowercases to exactly fr selects the French readme, and
            // any other name, for example fr-FR or en-US, gets the default readme.
            if (CultureInfo.CurrentCulture.Name.ToLower() == "fr")
            {
                uri = Android.Net.Uri.Parse("https://github.com/mimetra/ScrollCalendar/blob/master/README_FR.md");
            }
            else
            {
                uri = Android.Net.Uri.Parse("https://github.com/mimetra/ScrollCalendar/blob/master/README.md");
            }

            // ActionView with an https URI lets the system pick a handler, such as a browser.
            Intent intent = new Intent(Intent.ActionView, uri);
            StartActivity(intent);
        }

        /// <summary>
        /// Open licence
        /// </summary>
        private void OpenLicence(object sender, EventArgs e)
        {
            Intent myIntent = new Intent(this, typeof(HelpActivity));

            StartActivity(myIntent);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // Respond to the action bar's Up/Home button
            if (item.ItemId == Android.Resource.Id.Home)
            {
                // Up reports Canceled to a caller waiting for a result and closes the screen.
                // Returning true marks the item handled, and other items go to the base class.
                SetResult(Result.Canceled);
                Finish();
                return true;
            }

            return base.OnOptionsItemSelected(item);
        }
    }
}
