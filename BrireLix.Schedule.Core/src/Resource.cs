using Acornima.Ast;
using Jint;
using Jint.Native;
using Jint.Runtime;
using System;
using System.ComponentModel;
using System.IO;
using System.Xml;

namespace BrireLix.Schedule.Core
{
    /// <summary>
    /// A single resource with a unique ID.
    /// </summary>
    public class Resource : IIdentified, INotifyPropertyChanged
    {
        /// <summary>
        /// The resource's ID.
        /// </summary>
        private string id = string.Empty;
        /// <summary>
        /// The ID change delegate.
        /// </summary>
        private ChangeIDDelegate changeID = null;
        /// <summary>
        /// A user description
        /// </summary>
        private string description;
        /// <summary>
        /// The usage type
        /// </summary>
        private ResourceApplication application = ResourceApplication.DrivesTime;
        /// <summary>
        /// The maximum rate (percent)
        /// </summary>
        private double maximumRate = 1.0;
        /// <summary>
        /// The duration script
        /// </summary>
        private string durationScript = string.Empty;
        /// <summary>
        /// The program
        /// </summary>
        private Jint.Prepared<Acornima.Ast.Script>? program;
        /// <summary>
        /// The tag
        /// </summary>
        private object tag = null;
        /// <summary>
        /// The engine
        /// </summary>
        private Engine engine = newEngine();
        /// <summary>
        /// The availability
        /// </summary>
        private CalendarValues availability;

        /// <summary>
        /// Initializes a new instance of the <see cref="Resource"/> class.
        /// </summary>
        public Resource()
        {
        }

        /// <summary>
        /// Gets or sets this resource's ID. Must be unique.
        /// </summary>
        /// <value>
        /// The ID.
        /// </value>
        public string ID
        {
            get
            {
                return this.id;
            }

            set
            {
                // A ChangeID handler can veto the new ID; when it returns false, the ID and
                // listeners are left as they were.
                if (this.ChangeID == null || this.ChangeID(this, value))
                {
                    this.id = value;
                    this.Notify("ID");
                }
            }
        }

        /// <summary>
        /// A delegate for IDs changes.
        /// </summary>
        /// <value>
        /// The change identifier.
        /// </value>
        public ChangeIDDelegate ChangeID
        {
            get
            {
                return this.changeID;
            }

            set
            {
                this.changeID = value;
            }
        }

        /// <summary>
        /// A user description
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        public string Description
        {
            get
            {
                return this.description;
            }

            set
            {
                this.description = value;
                this.Notify("Description");
            }
        }

        /// <summary>
        /// The type of usage a resource has. By default the work effort drives the duration of task,
        /// as well as the cost
        /// </summary>
        /// <value>
        /// The default application.
        /// </value>
        public ResourceApplication DefaultApplication
        {
            get
            {
                return this.application;
            }

            set
            {
                this.application = value;
                this.Notify("DefaultApplication");
            }
        }

        /// <summary>
        /// Gets or sets the maximum rate a resource can be used at. This cannot be exceeded
        /// by the schedule and should be limited to between 0 and 1. 1 is considered to be
        /// the usual maximum resource rate.
        /// </summary>
        /// <value>
        /// The maximum rate.
        /// </value>
        public double MaximumRate
        {
            get
            {
                return maximumRate;
            }
            set
            {
                maximumRate = value;
                // The event name differs from the property name, so bindings must listen for
                // "AllocationRate".
                this.Notify("AllocationRate");
            }
        }

        /// <summary>
        /// Gets or sets the duration script for a resource. The script is run by <see cref="Duration"/>
        /// and is compiled again the next time it is run after it changes.
        /// </summary>
        /// <value>
        /// The duration script.
        /// </value>
        public string DurationScript
        {
            get
            {
                return durationScript;
            }
            set
            {
                durationScript = value;
                // Clearing the compiled program forces Duration to prepare the new script on its
                // next run.
                this.program = null;
            }
        }

        /// <summary>
        /// Creates a new engine.
        /// </summary>
        /// <returns></returns>
        static Engine newEngine()
        {
            // The engine is built with an options callback that does nothing, so the defaults
            // apply.
            return new Jint.Engine((e, o) =>
            {
            });
        }

        /// <summary>
        /// The compiled program (read only) if the DurationScript has been compiled, otherwise null
        /// </summary>
        /// <value>
        /// The program.
        /// </value>
        public Jint.Prepared<Acornima.Ast.Script>? Program
        {
            get
            {
                return program;
            }
        }

        /// <summary>
        /// Run the <see cref="DurationScript"/> to calculate the duration of a task if this
        /// is the primary driver of its duration. Within the script the "task" variable can be
        /// accessed to provide it with information to calculate a duration.
        /// </summary>
        /// <param name="task">The task to work on.</param>
        /// <returns>The script's numeric result, otherwise 0.</returns>
        public double Duration(Task task)
        {
            // The script is prepared once and reused until DurationScript changes.
            if (!this.program.HasValue)
            {
                this.program = Engine.PrepareScript(this.durationScript);
            }

            // The engine is shared across calls, so globals the script sets persist between runs.
            this.engine.SetValue("task", task);
            var jsvalue = this.engine.Evaluate(this.program.Value);
            // A result of any non-number type gives 0.
            if (jsvalue.Type == Jint.Runtime.Types.Number)
            {
                return jsvalue.AsNumber();
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Gets or sets the tag for adding extra metadata to the resource.
        /// </summary>
        /// <value>
        /// The tag.
        /// </value>
        public object Tag
        {
            get
            {
                return this.tag;
            }

            set
            {
                this.tag = value;
                this.Notify("Tag");
            }
        }

        /// <summary>
        /// Gets or sets the calendar availability of a resource in this project.
        /// </summary>
        /// <value>
        /// The calendar availability.
        /// </value>
        public CalendarValues CalendarAvailability
        {
            get { return this.availability; }
            set { this.availability = value; this.Notify("CalendarAvailability"); }
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return this.ID ?? string.Empty;
        }

        /// <summary>
        /// Read the specified reader.
        /// </summary>
        /// <param name="r">The reader.</param>
        /// <param name="pjt">The project.</param>
        public void Read(BinaryReader r, Project pjt)
        {
            // Fields are read in the order Write emits them, and the two must stay in step. Fields
            // are set directly, so no change events fire and no ChangeID check runs.
            this.id = r.ReadString();
            this.description = r.ReadString();
            this.application = (ResourceApplication)r.ReadByte();
            this.maximumRate = r.ReadDouble();
            this.durationScript = r.ReadString();
            // The availability is rebuilt against the project calendar before its own data is
            // read.
            this.availability = new CalendarValues(pjt.ProjectCalendar);
            this.availability.Read(r);
        }

        /// <summary>
        /// Write the specified writer.
        /// </summary>
        /// <param name="w">The writer.</param>
        public void Write(BinaryWriter w)
        {
            w.Write(this.id);
            // A null description is saved as empty, so it reads back as an empty string rather
            // than null.
            w.Write(this.description ?? string.Empty);
            w.Write((byte)this.application);
            w.Write(this.maximumRate);
            w.Write(this.durationScript);
            this.availability.Write(w);
        }

        /// <summary>
        /// convert to XML format.
        /// </summary>
        /// <param name="xw">The writer.</param>
        public void WriteXml(XmlWriter xw)
        {
            xw.WriteStartElement("Resource");
            xw.WriteAttributeString("ID", this.id);
            xw.WriteAttributeString("DefaultApplication", this.application.ToString());
            // The rate is written with the fixed number format that ReadXml parses.
            xw.WriteAttributeString("MaximumRate", NumberFormatter.ToString(this.maximumRate));
            xw.WriteStartElement("Description");
            xw.WriteValue(this.description ?? string.Empty);
            xw.WriteEndElement();
            xw.WriteStartElement("DriverScript");
            xw.WriteValue(this.durationScript);
            xw.WriteEndElement();
            xw.WriteStartElement("CalendarAvailability");
            this.availability.WriteXml(xw);
            xw.WriteEndElement();
            xw.WriteEndElement();
        }

        /// <summary>
        /// convert from XML format.
        /// </summary>
        /// <param name="elt">The elt.</param>
        /// <param name="pjt">The PJT.</param>
        /// <exception cref="System.Exception">Expected Resource element</exception>
        public void ReadXml(XmlElement elt, Project pjt)
        {
            if (elt.Name != "Resource")
            {
                throw new Exception("Expected Resource element");
            }

            // This goes through the ID property, so ChangeID is consulted and listeners are
            // notified.
            this.ID = XmlHelper.Attribute(elt, "ID", string.Empty);
            this.maximumRate = XmlHelper.AttributeDouble(elt, "MaximumRate", 1.0);
            // A missing DefaultApplication attribute parses an empty string, which Enum.Parse
            // rejects with an exception.
            this.application = (ResourceApplication)Enum.Parse(typeof(ResourceApplication), XmlHelper.Attribute(elt, "DefaultApplication", string.Empty));
            this.Description = XmlHelper.InnerText(elt, "Description", string.Empty);
            this.durationScript = XmlHelper.InnerText(elt, "DriverScript", string.Empty);
            this.program = null;
        
            var availabilityNode = elt.SelectSingleNode("CalendarAvailability");
            this.availability = new CalendarValues(pjt.ProjectCalendar);
            // Only the first child of CalendarAvailability is read. When there is none, the fresh
            // calendar values are kept.
            if (availabilityNode != null && availabilityNode.ChildNodes.Count > 0)
            {
                this.availability.ReadXml(availabilityNode.ChildNodes[0]);
            }
        }

        /// <summary>
        /// An enum to specify how a resource is being used
        /// </summary>
        public enum ResourceApplication : byte
        {
            /// <summary>
            /// The resource is required, but is not driving the time (e.g. multiple resources required)
            /// </summary>
            Required = 0,
            /// <summary>
            /// The resource is the sole driver of work effort
            /// </summary>
            DrivesTime,
            /// <summary>
            /// The resource is booked in full in every period, outside the rate limit (physical support)
            /// </summary>
            DrivesPhysicalSupport
        }

        /// <summary>
        /// Notifies the specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        void Notify(string key)
        {
            if (this.PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(key));
            }
        }

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
