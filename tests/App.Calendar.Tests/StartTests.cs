/*
 * Checks where starting the app stops: the host's launch steps end in a NotSupportedException
 * thrown by StringTable while MainApplication is being built.
 */
using System;
using System.Diagnostics;
using System.Linq;
using Host;
using Xunit;

namespace App.Calendar.Tests
{
    public class StartTests
    {
        [Fact]
        public void TheStartStopsInMainApplicationsConstructorAtHiddenString38390()
        {
            // Launch invokes with DoNotWrapExceptions, so the app's exception arrives as it was
            // thrown and not inside a TargetInvocationException.
            var stop = Assert.Throws<NotSupportedException>(() => AppHost.Launch(typeof(MainApplication).Assembly));

            Assert.Equal("The string with id 38390 is hidden and not decoded in this build.", stop.Message);
            Assert.Equal(typeof(StringTable), stop.TargetSite.DeclaringType);
            // The constructor frame shows the stop came while creating the application, before its
            // OnCreate ran.
            Assert.Contains(new StackTrace(stop).GetFrames(), frame => frame.GetMethod().DeclaringType == typeof(MainApplication) && frame.GetMethod().IsConstructor);
        }
    }
}
