using System;

namespace HearCoachLogic
{
    public enum Message
    {
        WORDTARGET_GAME_STARTED,
        WORDTARGET_GAME_COMPLETED,
        WORDTARGET_GAME_QUIT,
        REPEATER_GAME_STARTED,
        REPEATER_GAME_COMPLETED,
        REPEATER_GAME_QUIT,
        TRACK_PROGRESS_SUMMARY_SELECTED,
        TRACK_PROGRESS_CONCENTRATION_DETAIL_SELECTED,
        TRACK_PROGRESS_REPEATER_DETAIL_SELECTED,
        TRACK_PROGRESS_WORDRACER_DETAIL_SELECTED,
        PLAYER_LOGGED_IN_EXPLICITLY,
        PLAYER_LOGGED_IN_IMPLICITLY,
        PLAYER_LOGGED_OUT,
        PLAYER_SKIPPED,
        APP_TERMINATING,
        WORDRACER_GAME_STARTED,
        WORDRACER_GAME_COMPLETED,
        WORDRACER_GAME_QUIT,
    }
}

namespace SQLite
{
    // Summary:
    //     Flags for open flags
    [Flags]
    public enum SQLiteOpenFlags
    {
        // Summary:
        //     Open the database for reading only.
        ReadOnly = 1,
        //
        // Summary:
        //     Open the database for reading and writing.
        ReadWrite = 2,
        //
        // Summary:
        //     Create the database if it does not already exist.
        Create = 4,
        //
        // Summary:
        //     Open in non-mutex mode.
        NoMutex = 32768,
        //
        // Summary:
        //     Open in multi-thread mode.
        FullMutex = 65536,
        //
        // Summary:
        //     Adds sqlite3_open_v2 flags for the shared cache option.
        SharedCache = 131072,
        //
        // Summary:
        //     Adds sqlite3_open_v2 flags for the private cache option.
        PrivateCache = 262144,
        //
        // Summary:
        //     Databases created with the SQLITE_OPEN_FILEPROTECTION_COMPLETE, SQLITE_OPEN_FILEPROTECTION_COMPLETEUNLESSOPEN,
        //     SQLITE_OPEN_FILEPROTECTION_COMPLETEUNTILFIRSTUSERAUTHENTICATION or SQLITE_OPEN_FILEPROTECTION_NONE values
        //     will be protected with the corresponding level of NSFileProtection on iOS
        //     but will use the normal unix file permissions on all other platforms
        ProtectionComplete = 1048576,
        //
        // Summary:
        //     When creating a new file, the file will be created with NSFileProtectionCompleteUnlessOpen
        //     and will use normal unix file permissions on all other platforms
        ProtectionCompleteUnlessOpen = 2097152,
        //
        // Summary:
        //     When creating a new file, the file will be created with NSFileProtectionCompleteUntilFirstUserAuthentication
        //     and will use normal unix file permissions on all other platforms
        ProtectionCompleteUntilFirstUserAuthentication = 3145728,
        //
        // Summary:
        //     When creating a new file, the file will be created with NSFileProtectionNone
        //     and will use normal unix file permissions on all other platforms
        ProtectionNone = 4194304,
    }
}
