/*
 * Parses text arriving from a device into nine volume strings: one for all groups and one each for
 * groups A through H. Initialization creates the nine string outputs and a 200-character buffer
 * input, registers each in the module's lists by index, and attaches the change handler to the
 * buffer. Each time the buffer changes, the handler takes one message ending in "db", searches it
 * for every volume label, and writes the text that follows any label it finds to the matching
 * output. Outputs whose label is absent from a message keep their previous value.
 */
using System;
using Crestron.Logos.SplusLibrary;
using Crestron.Logos.SplusObjects;
using Crestron.SimplSharp;                          				// For Basic SIMPL#Pro classes
using Crestron.SimplSharpPro;                       				// For Basic SIMPL#Pro classes
using Crestron.SimplSharpPro.CrestronThread;        	// For Threading
using Crestron.SimplSharpPro.Diagnostics;		    		// For System Monitor Access
using Crestron.SimplSharpPro.DeviceSupport;         	// For Generic Device Support
using Amib.Threading;

namespace UserModule_CYRENOR
{
    /// <summary>
    /// S+ module class; all state is held in the signal fields below, and the only work after setup
    /// happens in the buffer's change handler.
    /// </summary>
    public class UserModuleClass_CYRENOR : SplusObject
    {
        /// <summary>
        /// This critical section is static, so it is shared by every instance of the module. It is
        /// not used by this module.
        /// </summary>
        static CCriticalSection g_criticalSection = new CCriticalSection();
        
        
        /// <summary>
        /// Join indexes. The single input and the nine outputs are numbered separately, so the
        /// input and the all-groups output can both be 0. Each constant is also the key its signal
        /// is stored under in LogosSplusInitialize.
        /// </summary>
        const uint FROM_DEVICE__DOLLAR____AnalogSerialInput__ = 0;
        const uint ALLGROUPSVOLUME__DOLLAR____AnalogSerialOutput__ = 0;
        const uint GROUPAVOLUME__DOLLAR____AnalogSerialOutput__ = 1;
        const uint GROUPBVOLUME__DOLLAR____AnalogSerialOutput__ = 2;
        const uint GROUPCVOLUME__DOLLAR____AnalogSerialOutput__ = 3;
        const uint GROUPDVOLUME__DOLLAR____AnalogSerialOutput__ = 4;
        const uint GROUPEVOLUME__DOLLAR____AnalogSerialOutput__ = 5;
        const uint GROUPFVOLUME__DOLLAR____AnalogSerialOutput__ = 6;
        const uint GROUPGVOLUME__DOLLAR____AnalogSerialOutput__ = 7;
        const uint GROUPHVOLUME__DOLLAR____AnalogSerialOutput__ = 8;
        
        /// <summary>
        /// Incoming device text accumulates here until a "db" delimiter lets the handler pull out
        /// one message.
        /// </summary>
        Crestron.Logos.SplusObjects.BufferInput FROM_DEVICE__DOLLAR__;
        /// <summary>
        /// One output per label, each carrying the text found after that label, with its "db"
        /// suffix still attached.
        /// </summary>
        Crestron.Logos.SplusObjects.StringOutput ALLGROUPSVOLUME__DOLLAR__;
        Crestron.Logos.SplusObjects.StringOutput GROUPAVOLUME__DOLLAR__;
        Crestron.Logos.SplusObjects.StringOutput GROUPBVOLUME__DOLLAR__;
        Crestron.Logos.SplusObjects.StringOutput GROUPCVOLUME__DOLLAR__;
        Crestron.Logos.SplusObjects.StringOutput GROUPDVOLUME__DOLLAR__;
        Crestron.Logos.SplusObjects.StringOutput GROUPEVOLUME__DOLLAR__;
        Crestron.Logos.SplusObjects.StringOutput GROUPFVOLUME__DOLLAR__;
        Crestron.Logos.SplusObjects.StringOutput GROUPGVOLUME__DOLLAR__;
        Crestron.Logos.SplusObjects.StringOutput GROUPHVOLUME__DOLLAR__;
        
        /// <summary>
        /// Created in LogosSplusInitialize and handed to the base class's NVRAM property.
        /// </summary>
        SplusNVRAM _SplusNVRAM;
        
        /// <summary>
        /// Runs on each serial change of FROM_DEVICE$. It extracts one "db"-terminated message,
        /// checks it against all nine labels in a fixed order, and then trims the buffer if it has
        /// grown past its limit. It returns the module itself.
        /// </summary>
        object FROM_DEVICE__DOLLAR___OnChange_0(Object __EventInfo__)
        
            { 
            Crestron.Logos.SplusObjects.SignalEventArgs __SignalEventArg__ = (Crestron.Logos.SplusObjects.SignalEventArgs)__EventInfo__;
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                // Each IDX holds the 1-based position of its label in RX, or 0 when the label is
                // absent. Each CR holds the position of "db" in RX. All of them start at 0 on
                // every event, so nothing carries over from an earlier message.
                ushort ALLGROUPSVOLUMEIDX = 0;
                ushort ALLGROUPSVOLUMECR = 0;
                ushort GROUPAVOLUMEIDX = 0;
                ushort GROUPAVOLUMECR = 0;
                ushort GROUPBVOLUMEIDX = 0;
                ushort GROUPBVOLUMECR = 0;
                ushort GROUPCVOLUMEIDX = 0;
                ushort GROUPCVOLUMECR = 0;
                ushort GROUPDVOLUMEIDX = 0;
                ushort GROUPDVOLUMECR = 0;
                ushort GROUPEVOLUMEIDX = 0;
                ushort GROUPEVOLUMECR = 0;
                ushort GROUPFVOLUMEIDX = 0;
                ushort GROUPFVOLUMECR = 0;
                ushort GROUPGVOLUMEIDX = 0;
                ushort GROUPGVOLUMECR = 0;
                ushort GROUPHVOLUMEIDX = 0;
                ushort GROUPHVOLUMECR = 0;
                
                // Local working copy of one message, up to 200 ASCII characters, the same capacity
                // as the input buffer.
                CrestronString RX = new CrestronString( Crestron.Logos.SplusObjects.CrestronStringEncoding.eEncodingASCII, 200, this );
                
                
                __context__.SourceCodeLine = 54;
                // Gather removes from the buffer the text up to and including the first "db" and
                // returns it. RX therefore holds one message whose only "db" is at its end, and
                // any text after that delimiter stays in the buffer for the next event.
                RX  .UpdateValue ( Functions.Gather ( "db" , FROM_DEVICE__DOLLAR__ )  ) ; 
                __context__.SourceCodeLine = 62;
                // Find returns 0 when the label is missing, which is what the > 0 test below
                // relies on.
                ALLGROUPSVOLUMEIDX = (ushort) ( Functions.Find( "All Groups Vol=" , RX ) ) ; 
                __context__.SourceCodeLine = 63;
                if ( Functions.TestForTrue  ( ( Functions.BoolToInt (ALLGROUPSVOLUMEIDX > 0))  ) ) 
                    { 
                    __context__.SourceCodeLine = 65;
                    // Because RX ends at its first "db", this position is the end of the message.
                    // It is passed to Mid as a count, not as an end position.
                    ALLGROUPSVOLUMECR = (ushort) ( Functions.Find( "db" , RX ) ) ; 
                    __context__.SourceCodeLine = 66;
                    // The offset 15 is the length of "All Groups Vol=", so Mid starts just past
                    // the label. Example: with RX "All Groups Vol=-12.5db" (22 characters), IDX is
                    // 1, the start is 16 and CR is 21. Mid runs out of characters after 7 and
                    // returns "-12.5db". If the label were preceded by two other characters, IDX
                    // would be 3 and the start 18, which gives the same result because the offset
                    // is relative to the label.
                    ALLGROUPSVOLUME__DOLLAR__ .UpdateValue ( Functions.Mid ( RX , ALLGROUPSVOLUMEIDX + 15 , ALLGROUPSVOLUMECR )  ) ; 
                    } 
                
                
                __context__.SourceCodeLine = 70;
                // The group labels are 12 characters long ("Group:A Vol="). None of them matches
                // inside "All Groups Vol=", so an all-groups message updates only the all-groups
                // output.
                GROUPAVOLUMEIDX = (ushort) ( Functions.Find( "Group:A Vol=" , RX ) ) ; 
                __context__.SourceCodeLine = 71;
                if ( Functions.TestForTrue  ( ( Functions.BoolToInt (GROUPAVOLUMEIDX > 0))  ) ) 
                    { 
                    __context__.SourceCodeLine = 73;
                    GROUPAVOLUMECR = (ushort) ( Functions.Find( "db" , RX ) ) ; 
                    __context__.SourceCodeLine = 74;
                    // Example: with RX "Group:A Vol=-6db", IDX is 1, the start is 13 and CR is 15,
                    // so the output receives "-6db".
                    GROUPAVOLUME__DOLLAR__ .UpdateValue ( Functions.Mid ( RX , GROUPAVOLUMEIDX + 12 , GROUPAVOLUMECR )  ) ; 
                    } 
                
                
                __context__.SourceCodeLine = 77;
                // Groups B through H repeat group A's steps with their own label and output. The
                // searches are independent, so a message containing several labels updates each
                // matching output.
                GROUPBVOLUMEIDX = (ushort) ( Functions.Find( "Group:B Vol=" , RX ) ) ; 
                __context__.SourceCodeLine = 78;
                if ( Functions.TestForTrue  ( ( Functions.BoolToInt (GROUPBVOLUMEIDX > 0))  ) ) 
                    { 
                    __context__.SourceCodeLine = 80;
                    GROUPBVOLUMECR = (ushort) ( Functions.Find( "db" , RX ) ) ; 
                    __context__.SourceCodeLine = 81;
                    GROUPBVOLUME__DOLLAR__ .UpdateValue ( Functions.Mid ( RX , GROUPBVOLUMEIDX + 12 , GROUPBVOLUMECR )  ) ; 
                    } 
                
                
                __context__.SourceCodeLine = 84;
                GROUPCVOLUMEIDX = (ushort) ( Functions.Find( "Group:C Vol=" , RX ) ) ; 
                __context__.SourceCodeLine = 85;
                if ( Functions.TestForTrue  ( ( Functions.BoolToInt (GROUPCVOLUMEIDX > 0))  ) ) 
                    { 
                    __context__.SourceCodeLine = 87;
                    GROUPCVOLUMECR = (ushort) ( Functions.Find( "db" , RX ) ) ; 
                    __context__.SourceCodeLine = 88;
                    GROUPCVOLUME__DOLLAR__ .UpdateValue ( Functions.Mid ( RX , GROUPCVOLUMEIDX + 12 , GROUPCVOLUMECR )  ) ; 
                    } 
                
                
                __context__.SourceCodeLine = 91;
                GROUPDVOLUMEIDX = (ushort) ( Functions.Find( "Group:D Vol=" , RX ) ) ; 
                __context__.SourceCodeLine = 92;
                if ( Functions.TestForTrue  ( ( Functions.BoolToInt (GROUPDVOLUMEIDX > 0))  ) ) 
                    { 
                    __context__.SourceCodeLine = 94;
                    GROUPDVOLUMECR = (ushort) ( Functions.Find( "db" , RX ) ) ; 
                    __context__.SourceCodeLine = 95;
                    GROUPDVOLUME__DOLLAR__ .UpdateValue ( Functions.Mid ( RX , GROUPDVOLUMEIDX + 12 , GROUPDVOLUMECR )  ) ; 
                    } 
                
                
                __context__.SourceCodeLine = 98;
                GROUPEVOLUMEIDX = (ushort) ( Functions.Find( "Group:E Vol=" , RX ) ) ; 
                __context__.SourceCodeLine = 99;
                if ( Functions.TestForTrue  ( ( Functions.BoolToInt (GROUPEVOLUMEIDX > 0))  ) ) 
                    { 
                    __context__.SourceCodeLine = 101;
                    GROUPEVOLUMECR = (ushort) ( Functions.Find( "db" , RX ) ) ; 
                    __context__.SourceCodeLine = 102;
                    GROUPEVOLUME__DOLLAR__ .UpdateValue ( Functions.Mid ( RX , GROUPEVOLUMEIDX + 12 , GROUPEVOLUMECR )  ) ; 
                    } 
                
                
                __context__.SourceCodeLine = 105;
                GROUPFVOLUMEIDX = (ushort) ( Functions.Find( "Group:F Vol=" , RX ) ) ; 
                __context__.SourceCodeLine = 106;
                if ( Functions.TestForTrue  ( ( Functions.BoolToInt (GROUPFVOLUMEIDX > 0))  ) ) 
                    { 
                    __context__.SourceCodeLine = 108;
                    GROUPFVOLUMECR = (ushort) ( Functions.Find( "db" , RX ) ) ; 
                    __context__.SourceCodeLine = 109;
                    GROUPFVOLUME__DOLLAR__ .UpdateValue ( Functions.Mid ( RX , GROUPFVOLUMEIDX + 12 , GROUPFVOLUMECR )  ) ; 
                    } 
                
                
                __context__.SourceCodeLine = 112;
                GROUPGVOLUMEIDX = (ushort) ( Functions.Find( "Group:G Vol=" , RX ) ) ; 
                __context__.SourceCodeLine = 113;
                if ( Functions.TestForTrue  ( ( Functions.BoolToInt (GROUPGVOLUMEIDX > 0))  ) ) 
                    { 
                    __context__.SourceCodeLine = 115;
                    GROUPGVOLUMECR = (ushort) ( Functions.Find( "db" , RX ) ) ; 
                    __context__.SourceCodeLine = 116;
                    GROUPGVOLUME__DOLLAR__ .UpdateValue ( Functions.Mid ( RX , GROUPGVOLUMEIDX + 12 , GROUPGVOLUMECR )  ) ; 
                    } 
                
                
                __context__.SourceCodeLine = 119;
                GROUPHVOLUMEIDX = (ushort) ( Functions.Find( "Group:H Vol=" , RX ) ) ; 
                __context__.SourceCodeLine = 120;
                if ( Functions.TestForTrue  ( ( Functions.BoolToInt (GROUPHVOLUMEIDX > 0))  ) ) 
                    { 
                    __context__.SourceCodeLine = 122;
                    GROUPHVOLUMECR = (ushort) ( Functions.Find( "db" , RX ) ) ; 
                    __context__.SourceCodeLine = 123;
                    GROUPHVOLUME__DOLLAR__ .UpdateValue ( Functions.Mid ( RX , GROUPHVOLUMEIDX + 12 , GROUPHVOLUMECR )  ) ; 
                    } 
                
                
                
                __context__.SourceCodeLine = 127;
                // Measures the buffer itself, not RX. ClearBuffer then discards everything left in
                // it, including any partly received message.
                if ( Functions.TestForTrue  ( ( Functions.BoolToInt (Functions.Length( FROM_DEVICE__DOLLAR__ ) > 65000))  ) ) 
                    { 
                    __context__.SourceCodeLine = 129;
                    Functions.ClearBuffer ( FROM_DEVICE__DOLLAR__ ) ; 
                    } 
                
                
            }
            catch (System.Exception ObjectCatchException)
            {
                // An exception from any step is passed to the base class handler, and the label
                // checks not yet reached for this message are skipped.
                ObjectCatchHandler(ObjectCatchException);
            }
            finally
            {
                // Runs whether or not the body threw, and receives the same event arguments that
                // SplusThreadStartCode was given.
                ObjectFinallyHandler( __SignalEventArg__ );
            }
            return this;
            
        }
        /// <summary>
        /// Builds the signals in order: the outputs first, then the buffer input, then the change
        /// handler, which can only be attached once the buffer exists. The empty NVRAM structure is
        /// populated and assigned last.
        /// </summary>
        public override void LogosSplusInitialize()
        {
            SocketInfo __socketinfo__ = new SocketInfo( 1, this );
            InitialParametersClass.ResolveHostName = __socketinfo__.ResolveHostName;
            _SplusNVRAM = new SplusNVRAM( this );
            
            // Each output is constructed with its join index and registered under that same index,
            // so the two values must stay equal.
            ALLGROUPSVOLUME__DOLLAR__ = new Crestron.Logos.SplusObjects.StringOutput( ALLGROUPSVOLUME__DOLLAR____AnalogSerialOutput__, this );
            m_StringOutputList.Add( ALLGROUPSVOLUME__DOLLAR____AnalogSerialOutput__, ALLGROUPSVOLUME__DOLLAR__ );
            
            GROUPAVOLUME__DOLLAR__ = new Crestron.Logos.SplusObjects.StringOutput( GROUPAVOLUME__DOLLAR____AnalogSerialOutput__, this );
            m_StringOutputList.Add( GROUPAVOLUME__DOLLAR____AnalogSerialOutput__, GROUPAVOLUME__DOLLAR__ );
            
            GROUPBVOLUME__DOLLAR__ = new Crestron.Logos.SplusObjects.StringOutput( GROUPBVOLUME__DOLLAR____AnalogSerialOutput__, this );
            m_StringOutputList.Add( GROUPBVOLUME__DOLLAR____AnalogSerialOutput__, GROUPBVOLUME__DOLLAR__ );
            
            GROUPCVOLUME__DOLLAR__ = new Crestron.Logos.SplusObjects.StringOutput( GROUPCVOLUME__DOLLAR____AnalogSerialOutput__, this );
            m_StringOutputList.Add( GROUPCVOLUME__DOLLAR____AnalogSerialOutput__, GROUPCVOLUME__DOLLAR__ );
            
            GROUPDVOLUME__DOLLAR__ = new Crestron.Logos.SplusObjects.StringOutput( GROUPDVOLUME__DOLLAR____AnalogSerialOutput__, this );
            m_StringOutputList.Add( GROUPDVOLUME__DOLLAR____AnalogSerialOutput__, GROUPDVOLUME__DOLLAR__ );
            
            GROUPEVOLUME__DOLLAR__ = new Crestron.Logos.SplusObjects.StringOutput( GROUPEVOLUME__DOLLAR____AnalogSerialOutput__, this );
            m_StringOutputList.Add( GROUPEVOLUME__DOLLAR____AnalogSerialOutput__, GROUPEVOLUME__DOLLAR__ );
            
            GROUPFVOLUME__DOLLAR__ = new Crestron.Logos.SplusObjects.StringOutput( GROUPFVOLUME__DOLLAR____AnalogSerialOutput__, this );
            m_StringOutputList.Add( GROUPFVOLUME__DOLLAR____AnalogSerialOutput__, GROUPFVOLUME__DOLLAR__ );
            
            GROUPGVOLUME__DOLLAR__ = new Crestron.Logos.SplusObjects.StringOutput( GROUPGVOLUME__DOLLAR____AnalogSerialOutput__, this );
            m_StringOutputList.Add( GROUPGVOLUME__DOLLAR____AnalogSerialOutput__, GROUPGVOLUME__DOLLAR__ );
            
            GROUPHVOLUME__DOLLAR__ = new Crestron.Logos.SplusObjects.StringOutput( GROUPHVOLUME__DOLLAR____AnalogSerialOutput__, this );
            m_StringOutputList.Add( GROUPHVOLUME__DOLLAR____AnalogSerialOutput__, GROUPHVOLUME__DOLLAR__ );
            
            // The 200 passed here is the buffer's capacity in characters.
            FROM_DEVICE__DOLLAR__ = new Crestron.Logos.SplusObjects.BufferInput( FROM_DEVICE__DOLLAR____AnalogSerialInput__, 200, this );
            m_StringInputList.Add( FROM_DEVICE__DOLLAR____AnalogSerialInput__, FROM_DEVICE__DOLLAR__ );
            
            // Wires FROM_DEVICE$'s OnSerialChange to the handler above. Without this line no
            // output would ever be updated.
            FROM_DEVICE__DOLLAR__.OnSerialChange.Add( new InputChangeHandlerWrapper( FROM_DEVICE__DOLLAR___OnChange_0, false ) );
            
            // Runs over a structure that declares no fields, so no values are stored or restored.
            _SplusNVRAM.PopulateCustomAttributeList( true );
            
            NVRAM = _SplusNVRAM;
            
        }
        
        /// <summary>
        /// Left empty; this module does all of its setup in LogosSplusInitialize.
        /// </summary>
        public override void LogosSimplSharpInitialize()
        {
            
            
        }
        
        /// <summary>
        /// Passes its arguments straight to the base class. The signals remain null until
        /// LogosSplusInitialize runs.
        /// </summary>
        public UserModuleClass_CYRENOR ( string InstanceName, string ReferenceID, Crestron.Logos.SplusObjects.CrestronStringEncoding nEncodingType ) : base( InstanceName, ReferenceID, nEncodingType ) {}
        
        /// <summary>
        /// Returns an integer, 1 for null and 0 otherwise, rather than a bool, so it fits S+-style
        /// truth tests. Nothing in this module calls it.
        /// </summary>
        public int IsNull( object obj )
        { 
            return (obj == null) ? 1 : 0; 
        }  
        
        
        /// <summary>
        /// Declares no members, so the module keeps no values across restarts.
        /// </summary>
        [SplusStructAttribute(-1, true, false)]
        public class SplusNVRAM : SplusStructureBase
        
        { 
            public SplusNVRAM( SplusObject __caller__ ) : base( __caller__ ) {}
            
        }
        /// <summary>
        /// Wraps CEvent so that each result comes back as 1 or 0 instead of a bool. This module
        /// never creates one.
        /// </summary>
        public class __CEvent__ : CEvent
        {
            public __CEvent__() : base() {}
            public void Close()
            {
                base.Close();
            }
            /// <summary>
            /// Set, Reset and Wait each return 1 when the base call returns true and 0 otherwise.
            /// Wait's timeout is passed through unchanged.
            /// </summary>
            public int Reset() { return base.Reset() ? 1 : 0; }
            
            public int Set() { return base.Set() ? 1 : 0; }
            public int Wait( int timeOutInMs ) { return base.Wait( timeOutInMs ) ? 1 : 0; }
            
            
        }
        /// <summary>
        /// Wraps CMutex in the same way as __CEvent__, with only WaitForMutex converting its result
        /// to 1 or 0. This module never creates one.
        /// </summary>
        public class __CMutex__ : CMutex
        {
            public __CMutex__() : base() {}
            public void Close()
            {
                base.Close();
            }
            public void ReleaseMutex()
            {
                base.ReleaseMutex();
            }
            
            /// <summary>
            /// Returns 1 when the base wait succeeds and 0 otherwise. Callers that get 1 must call
            /// ReleaseMutex afterwards.
            /// </summary>
            public int WaitForMutex()
            { return base.WaitForMutex() ? 1 : 0; }
        }
        
    }
    
}
