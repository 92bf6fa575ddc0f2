using System;
using System.Collections.Generic;
using FlexCel.XlsAdapter;

internal static class ain
{
	/// <summary>
	/// Throws an exception whose message names the error and the values given with it.
	/// </summary>
	internal static void ThrowException(XlsErr errId, params object[] args)
	{
		throw new InvalidOperationException(errId + ": " + string.Join(", ", args));
	}
}

/// <summary>
/// A record: its data, and the record that continues it, or null.
/// </summary>
internal class db
{
	internal byte[] elj;
	internal db elk;

	internal int elr() { return elj.Length; }
}

internal enum ai { Emf, Wmf, Jpeg, Png, Bmp, Pict }

internal enum aj { Emf, Wmf, Jpeg, Png, Dib, None }

internal class cf
{
}

internal class bf : List<cf>
{
}

internal class azz
{
}

internal class bbw
{
}

internal class ayx
{
}

/// <summary>
/// Shape data, with the flag that says that the shape must be drawn again.
/// </summary>
internal class aip
{
	internal bool MustRedraw;

	internal void mba() { MustRedraw = true; }
	internal void maz() { MustRedraw = false; }
}

/// <summary>
/// An object's anchor: its shape and bounds, and the shape data it holds.
/// </summary>
internal class aiq
{
	private readonly azz shape;
	private readonly bbw bounds;
	internal aip mdq = new aip();

	internal aiq(azz shape, bbw bounds)
	{
		this.shape = shape;
		this.bounds = bounds;
	}

	internal azz mek() { return shape; }
	internal bbw mel() { return bounds; }
}
