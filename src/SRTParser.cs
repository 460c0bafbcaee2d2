/*
 * Parses SRT text into timed subtitle blocks and hands them out by playback time. Load walks the
 * lines once with a three-state reader. A number starts a block, the next line that parses as two
 * times sets its span, and text lines collect until a blank line or the last line closes the
 * block. GetForTime then consumes blocks from the front, so it expects times that never go
 * backwards.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class SRTParser
{

	List<SubtitleBlock> _subtitles = new List<SubtitleBlock>();

	public SRTParser( string textAsset )
	{
		Load( textAsset );
	}

	void Load( string textAsset )
	{
		if( textAsset == null ) return;
		//Split by line breaks
		string[] arrLines = textAsset.Split( new string[] { "\r\n", "\r", "\n" }, StringSplitOptions.None );

		eReadState state = eReadState.Index;

		_subtitles = new List<SubtitleBlock>();

		int index = 0;
		double from = 0;
		double to = 0;
		string subtitle = string.Empty;

		for( int i = 0; i < arrLines.Length; ++i )
		{
			string s = arrLines[ i ];

			switch( state )
			{
			case eReadState.Index:

				//Parse index
				int iN;
				// Lines that are not whole numbers are skipped, so extra blank lines between
				// blocks are ignored.
				if( int.TryParse( s, out iN ) )
				{
					index = iN;
					state = eReadState.Time;
				}

				break;

			case eReadState.Time:

				// SRT writes milliseconds after a comma; swapping in a dot lets TimeSpan read
				// 00:01:02,500 as 62.5 seconds.
				s = s.Replace( ',', '.' );
				string[] times = s.Split( new string[] { "-->" }, StringSplitOptions.RemoveEmptyEntries );

				TimeSpan timeFrom, timeTo;

				//Did we read the times successfully?
				if( times.Length == 2 && 
					TimeSpan.TryParse( times[ 0 ], out timeFrom ) && 
					TimeSpan.TryParse( times[ 1 ], out timeTo ) )
				{
					from = timeFrom.TotalSeconds;
					to = timeTo.TotalSeconds;
					// If the line does not give two valid times, the state stays Time and the next
					// line is tried.
					state = eReadState.Text;
				}

				break;

			case eReadState.Text:

				//If this line is empty or the last line, this block is complete.
				subtitle += s;
			
				// Text lines are appended with no separator, so a two-line subtitle becomes one
				// string; the closing blank line adds nothing.
				if( string.IsNullOrEmpty( s ) || i == arrLines.Length-1 )
				{
					_subtitles.Add( new SubtitleBlock( index, from, to, subtitle ) );
					subtitle = string.Empty;
					state = eReadState.Index;
				}
				break;
			}
		}
	}

	//Subtitle to show at the given time
	public SubtitleBlock GetForTime( float time )
	{
		if( _subtitles.Count > 0 )
		{
			SubtitleBlock block = _subtitles[ 0 ];

			// Every block that has ended is dropped. With blocks at 1–3 s and 5–7 s, a call at 4
			// drops the first block and returns Blank because 5 > 4; a call at 8 drops both.
			while( time >= block.To )
			{
				_subtitles.RemoveAt( 0 );

				if( _subtitles.Count == 0 ) return null; //Ran out of subtitles

				block = _subtitles[ 0 ];
			}

			if( block.From > time )
				return SubtitleBlock.Blank;

			return block;
		}

		return null; //No more subtitles
	}

	enum eReadState
	{
		Index,
		Time,
		Text
	}
}


public class SubtitleBlock
{
	static SubtitleBlock _blank;

	public SubtitleBlock( int index, double from, double to, string text )
	{
		Index = index;
		From = from;
		To = to;
		// Length is fixed at construction as to minus from.
		Length = to - from;
		Text = text;
	}

	public static SubtitleBlock Blank
	{
		// One shared empty block, created on first use, stands for the gaps between subtitles.
		get	{ return _blank ?? ( _blank = new SubtitleBlock( 0, 0, 0, string.Empty ) ); }
	}

	public int Index { get; private set; }
	public double Length { get; private set; }
	public double From { get; private set; }
	public double To { get; private set; }
	public string Text { get; private set; }
}
