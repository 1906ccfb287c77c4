/*
 * Holds the scraper's settings as a plain mutable object. Private backing fields sit behind public
 * get/set properties that store whatever they are given, and the constructor fills in the
 * defaults. Nothing here checks that a Min stays at or below its Max or that a value is
 * non-negative, so any such rule has to be kept by the code that sets or reads these values.
 */
using System.Diagnostics;

namespace Obsalin;

public class AppSettings
{
    /// <summary>
    /// DebuggerBrowsableState.Never hides each backing field from the debugger's variable windows,
    /// so only the matching public property shows there and no value is listed twice.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string phoneFormat;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string filterPhoneInitial;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string username;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string password;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool isSaveOnlyHasPhone;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int intervalListMin;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int intervalListMax;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int intervalNextPageMin;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int intervalNextPageMax;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int intervalDetailMin;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int intervalDetailMax;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string filterUrls;

    public string PhoneFormat
    {
        get
        {
            return phoneFormat;
        }
        set
        {
            phoneFormat = value;
        }
    }

    public string FilterPhoneInitial
    {
        get
        {
            return filterPhoneInitial;
        }
        set
        {
            filterPhoneInitial = value;
        }
    }

    public string Username
    {
        get
        {
            return username;
        }
        set
        {
            username = value;
        }
    }

    public string Password
    {
        get
        {
            return password;
        }
        set
        {
            password = value;
        }
    }

    /// <summary>
    /// Starts as false in the constructor, so the restriction is off until a caller turns it on.
    /// </summary>
    public bool IsSaveOnlyHasPhone
    {
        get
        {
            return isSaveOnlyHasPhone;
        }
        set
        {
            isSaveOnlyHasPhone = value;
        }
    }

    /// <summary>
    /// The List, NextPage and Detail intervals each form a Min/Max pair, and all three pairs share
    /// the same 1 to 5 default.
    /// </summary>
    public int IntervalListMin
    {
        get
        {
            return intervalListMin;
        }
        set
        {
            intervalListMin = value;
        }
    }

    public int IntervalListMax
    {
        get
        {
            return intervalListMax;
        }
        set
        {
            intervalListMax = value;
        }
    }

    public int IntervalNextPageMin
    {
        get
        {
            return intervalNextPageMin;
        }
        set
        {
            intervalNextPageMin = value;
        }
    }

    public int IntervalNextPageMax
    {
        get
        {
            return intervalNextPageMax;
        }
        set
        {
            intervalNextPageMax = value;
        }
    }

    public int IntervalDetailMin
    {
        get
        {
            return intervalDetailMin;
        }
        set
        {
            intervalDetailMin = value;
        }
    }

    public int IntervalDetailMax
    {
        get
        {
            return intervalDetailMax;
        }
        set
        {
            intervalDetailMax = value;
        }
    }

    public string FilterUrls
    {
        get
        {
            return filterUrls;
        }
        set
        {
            filterUrls = value;
        }
    }

    /// <summary>
    /// Credentials start as empty strings rather than null, so string operations on them do not
    /// throw before the user enters anything.
    /// </summary>
    public AppSettings()
	{
		Username = "";
		Password = "";
		// This default, the prefix filter and the URL filter all take whatever Module1.SERT
		// returns for the given string and number, so their text cannot be read from this file.
		PhoneFormat = Module1.SERT("㎭㎒㎞㎏㎕㎚㎖㏛㏓㏐㏃㏏㏒", 1727738875);
		FilterPhoneInitial = Module1.SERT("१।५", 272566623);
		IsSaveOnlyHasPhone = false;
		// If Min is later set above Max, nothing here swaps or clamps the pair.
		IntervalListMin = 1;
		IntervalListMax = 5;
		IntervalNextPageMin = 1;
		IntervalNextPageMax = 5;
		IntervalDetailMin = 1;
		IntervalDetailMax = 5;
		FilterUrls = Module1.SERT("ӿӼӰҳӳӯҰӹӼөӼҳӳӸөӡӾӯӴөӸӲҳӾӲӰӡӹӲӨӿӱӸӾӱӴӾӶҳӳӸөӡӻӼӾӸӿӲӲӶҳӳӸөӡӻӾӺҰӼӭӴҳӸӥӭӲӳӸӼҳӾӲӰӡӺӲӲӺӱӸҰӼӳӼӱӤөӴӾӮҳӾӲӰӡӺӲӲӺӱӸӼӹӮӸӯӫӴӾӸӮҳӾӲӰӡӺӲӲӺӱӸӮӤӳӹӴӾӼөӴӲӳҳӾӲӰӡӺӲӲӺӱӸӨӮӸӯӾӲӳөӸӳөҳӾӲӰӡӺӮөӼөӴӾҳӾӲӰӡӰӺӴӹҳӾӲӰӡөӴӶөӲӶҳӾӲӰӡөӯӼӾӶӴӳӺҳӔӳӮөӼӺӯӼӰҰӮөҳӾӲӰӡӪӧӯӶөҳӾӲӰ", 563020957);
	}
}
