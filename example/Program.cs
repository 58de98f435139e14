/*
 * Drives CPSLibraryImpl the way a native caller would, with two stack objects whose addresses key
 * separate sessions, and prints whether a repeated Create, Exception, StopAsyncCommand and Destroy
 * behave as expected.
 */
using System;

// Plays the native caller with two library objects.
unsafe
{
    CPSCmdLib first, second;
    CPSLibraryImpl.Create(&first);
    CPSLibraryImpl.Create(&second);
    CPSLibraryImpl session = CPSLibraryImpl.This(&first);
    Console.WriteLine($"two sessions: {session != CPSLibraryImpl.This(&second)}");
    // A second Create on the same address is expected to keep the session already registered.
    CPSLibraryImpl.Create(&first);
    Console.WriteLine($"first kept its session: {CPSLibraryImpl.This(&first) == session}");
    Console.WriteLine($"no error text: {session.Exception() == null}");
    session.StopAsyncCommand();
    Console.WriteLine("stopped");
    CPSLibraryImpl.Destroy(&first);
    Console.WriteLine($"first gone: {CPSLibraryImpl.This(&first) == null}");
    Console.WriteLine($"second kept: {CPSLibraryImpl.This(&second) != null}");
    CPSLibraryImpl.Destroy(&second);
}
