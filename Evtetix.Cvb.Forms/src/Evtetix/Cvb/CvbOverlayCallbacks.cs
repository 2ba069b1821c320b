/*
 * Delegate signatures for native callbacks. Each one receives the opaque pPrivate pointer first,
 * and the bool-returning ones hand a result back to the native caller.
 */
using System;

namespace Evtetix.Cvb;

internal delegate void NonlinearCallback(IntPtr pPrivate, ref double X, ref double y);

internal delegate bool PixelBinaryCallback(IntPtr pPrivate, IntPtr pPixel1, IntPtr pPixel2, int x, int y);

internal delegate bool PixelUnaryCallback(IntPtr pPrivate, IntPtr pPixel, int x, int y);

internal delegate bool ProgressCallback(IntPtr pPrivate, int StepsTotal, int StepsDone);

internal delegate bool LineCallback(IntPtr pPrivate, int linesToDo);
