/*
 * Adds nothing to CommonAction; its static helpers are also reachable through this name.
 */
using System;

public class Action : CommonAction
{
}
