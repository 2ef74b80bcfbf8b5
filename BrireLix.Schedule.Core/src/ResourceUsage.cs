using System;
using System.ComponentModel;
using System.IO;
using System.Xml;

namespace BrireLix.Schedule.Core
{
    /// <summary>
    /// A class to bind a resource to a task.
    /// </summary>
    public class ResourceUsage : IIdentified, INotifyPropertyChanged
    {
        /// <summary>
        /// The owning task
        /// </summary>
        private readonly Task task;
        /// <summary>
        /// The linked resource
        /// </summary>
        private Resource resource;
        /// <summary>
        /// The linked rate
        /// </summary>
        private double rate = 1;
        /// <summary>
        /// The driver type
        /// </summary>
        private Resource.ResourceApplication driverType = Resource.ResourceApplication.DrivesTime;
        /// <summary>
        /// The change identifier delegate
        /// </summary>
        private ChangeIDDelegate changeID;
        /// <summary>
        /// The notify delegate
        /// </summary>
        private PropertyChangedEventHandler notify;

        /// <summary>
        /// Initializes a new instance of the <see cref="ResourceUsage"/> class. Usually constructed via
        /// a call to <see cref="Task.BindResource"/>
        /// </summary>
        /// <param name="task">The task.</param>
        public ResourceUsage(Task task)
        {
            this.task = task;
        }

        /// <summary>
        /// Gets the owning task.
        /// </summary>
        /// <value>
        /// The task.
        /// </value>
        public Task Task
        {
            get
            {
                return this.task;
            }
        }

        /// <summary>
        /// Gets or sets the linked resource.
        /// </summary>
        /// <value>
        /// The resource.
        /// </value>
        public Resource Resource
        {
            get
            {
                return this.resource;
            }

            set
            {
                this.resource = value;
                this.Notify(nameof(Resource));
                // ID is derived from the resource, so listeners to ID are told as well.
                this.Notify(nameof(ID));
            }
        }

        /// <summary>
        /// Gets or sets the rate (as a percentage) that this resource should be used for.
        /// </summary>
        /// <value>
        /// The rate.
        /// </value>
        public double Rate
        {
            get
            {
                return this.rate;
            }

            set
            {
                this.rate = value;
                this.Notify(nameof(Rate));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating how this resource is being used
        /// </summary>
        /// <value>
        /// The resource application.
        /// </value>
        public Resource.ResourceApplication Application
        {
            get
            {
                return this.driverType;
            }

            // A change event fires for this property.
            set
            {
                this.driverType = value;
                this.Notify(nameof(Application));
            }
        }

        /// <summary>
        /// Gets or sets the ID of resource the linked resource.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        public string ID
        {
            get
            {
                return this.resource?.ID ?? string.Empty;
            }

            // Assignments are ignored; the ID always follows the linked resource.
            set
            {
            }
        }

        /// <summary>
        /// A delegate for notifying when IDs change so that the ID can be checked (for uniqueness).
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
        /// Gets the number of resource periods required for this fraction of a task to complete
        /// </summary>
        /// <param name="fraction">The fraction.</param>
        /// <returns></returns>
        public double GetFractionPerPeriodAmount(double fraction)
        {
            // A Required resource is used at its full rate for any part of the task that is not
            // zero. Example: rate 0.5, fraction 0.2 gives 0.5, whereas DrivesTime gives 0.1.
            if (this.driverType == Resource.ResourceApplication.Required)
            {
                if (fraction == 0)
                {
                    return 0;
                }

                return this.rate;
            }

            return this.rate * fraction;
        }

        /// <summary>
        /// Read the specified reader.
        /// </summary>
        /// <param name="r">The reader.</param>
        public void Read(BinaryReader r)
        {
            string id = r.ReadString();
            // The resource must already be loaded in the project, because the lookup uses the
            // saved ID.
            this.resource = this.task.Project.Resources[id];
            this.rate = r.ReadDouble();
            this.driverType = (Resource.ResourceApplication)r.ReadByte();
        }

        /// <summary>
        /// Write the specified writer.
        /// </summary>
        /// <param name="w">The writer.</param>
        public void Write(BinaryWriter w)
        {
            // A usage with no resource cannot be written.
            w.Write(this.resource.ID);
            w.Write(this.rate);
            w.Write((byte)this.driverType);
        }

        /// <summary>
        /// convert to XML format.
        /// </summary>
        /// <param name="xw">The writer.</param>
        public void WriteXml(XmlWriter xw)
        {
            xw.WriteStartElement("ResourceUsage");
            xw.WriteAttributeString("Resource", this.resource.ID);
            // NumberFormatter is used for the rate here, unlike Resource, which uses ToString.
            xw.WriteAttributeString("Rate", NumberFormatter.ToString(this.rate));
            xw.WriteAttributeString("DriverType", this.driverType.ToString());
            xw.WriteEndElement();
        }

        /// <summary>
        /// convert from XML format.
        /// </summary>
        /// <param name="elt">The elt.</param>
        /// <exception cref="System.Exception">Expected Relationship element</exception>
        public void ReadXml(XmlNode elt)
        {
            if (elt.Name != "ResourceUsage")
            {
                throw new Exception("Expected Relationship element");
            }

            this.resource = this.task.Project.Resources[XmlHelper.Attribute(elt, "Resource", string.Empty)];
            this.rate = XmlHelper.AttributeDouble(elt, "Rate", 1.0);
            // When DriverType is absent, it defaults to DrivesTime.
            this.driverType = (Resource.ResourceApplication)Enum.Parse(typeof(Resource.ResourceApplication), XmlHelper.Attribute(elt, "DriverType", "DrivesTime"));
        }

        /// <summary>
        /// Notifies the specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        private void Notify(string key)
        {
            if (this.notify != null)
            {
                this.notify(this, new PropertyChangedEventArgs(key));
            }
        }

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                this.notify += value;
            }

            remove
            {
                this.notify -= value;
            }
        }
    }
}
