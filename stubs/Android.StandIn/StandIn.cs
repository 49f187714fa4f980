// Part of the stand-in for the Android platform and libraries (see README.md): the one place that
// builds the exception thrown by every member that would need an Android device.
using System;

internal static class StandIn
{
    public static NotSupportedException Unsupported(string member)
    {
        return new NotSupportedException(member + " needs an Android device and is not available in this stand-in.");
    }
}
