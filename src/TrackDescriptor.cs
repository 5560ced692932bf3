/*
 * Holds a track's number, category and demux information as plain settable properties, with only
 * the demux information object created up front.
 */
using System.Collections.Generic;

public sealed class TrackDescriptor
{
    private DemuxInfoType demuxInfo;
    private uint trackNumber;
    private TrackCategory trackType;

    public TrackDescriptor()
    {
        // Creating this here means a new descriptor's DemuxInfo is not null, although its
        // SampleSizeInfo list still is.
        this.demuxInfo = new DemuxInfoType();
    }

    public DemuxInfoType DemuxInfo
    {
        get
        {
            return this.demuxInfo;
        }
        set
        {
            this.demuxInfo = value;
        }
    }

    public uint TrackNumber
    {
        get
        {
            return this.trackNumber;
        }
        set
        {
            this.trackNumber = value;
        }
    }

    public TrackCategory TrackType
    {
        get
        {
            return this.trackType;
        }
        set
        {
            this.trackType = value;
        }
    }

    public class DemuxInfoType
    {
        /// <summary>
        /// Starts null and is never allocated here, so callers must assign a list before adding
        /// sizes.
        /// </summary>
        private List<int> sampleSizeInfo;
        public List<int> SampleSizeInfo
        {
            get
            {
                return this.sampleSizeInfo;
            }
            set
            {
                this.sampleSizeInfo = value;
            }
        }
    }
}
