/*
 * Parses the text of a Windows Installer progress message into its first four numbered fields and
 * exposes typed views of them. The constructor runs one regex per field, each needing the form
 * number, colon, space, digits and a trailing space, and keeps the digits as strings; a field with
 * no match stays null. The properties translate those strings on every read and return null for
 * anything unrecognised, and ToString formats them for logging.
 */
namespace Dashboard.MsiWrapper
{
    using System.Text.RegularExpressions;

    public class MsiProgressMessage
    {
        public MsiProgressMessage(string message)
        {
            if (!string.IsNullOrEmpty(message))
            {
                // Extract fields from message
                var regex = new Regex("1: (?<field1>[\\d]+) ");
                // Only digits are captured and a trailing space is required, so "-1" or a final
                // field with no space after it leaves the field null; "1: 2 2: 150 3: 0 " gives
                // Field1 "2", Field2 "150", Field3 "0" and Field4 null.
                if (regex.IsMatch(message)) 
                {
                    var results = regex.Match(message);
                    this.Field1 = results.Groups["field1"].Value;
                }

                regex = new Regex("2: (?<field2>[\\d]+) ");
                if (regex.IsMatch(message))
                {
                    var results = regex.Match(message);
                    this.Field2 = results.Groups["field2"].Value;
                }

                regex = new Regex("3: (?<field3>[\\d]+) ");
                if (regex.IsMatch(message))
                {
                    var results = regex.Match(message);
                    this.Field3 = results.Groups["field3"].Value;
                }

                regex = new Regex("4: (?<field4>[\\d]+) ");
                if (regex.IsMatch(message))
                {
                    var results = regex.Match(message);
                    this.Field4 = results.Groups["field4"].Value;
                }
            }
        }

        public string Field1 { get; private set; }
        public string Field2 { get; private set; }
        public string Field3 { get; private set; }
        public string Field4 { get; private set; }

        public override string ToString()
        {
            // Null properties format as empty text.
            return string.Format("ProgressMessageType:{0} Value:{1} ProgressDirection:{2} NewState:{3}", this.ProgressMessageType, this.Value, this.Direction, this.NewState);
        }

        public MsiProgressMessageType? ProgressMessageType
        {
            get
            {
                // Codes outside 0 to 3, or a null Field1, return null.
                switch (this.Field1)
                {
                    case "0":
                        return MsiProgressMessageType.Reset;
                    case "1":
                        return MsiProgressMessageType.ActionInfo;
                    case "2":
                        return MsiProgressMessageType.ProgressReport;
                    case "3":
                        return MsiProgressMessageType.TotalTickCountAdjustment;
                }
                return null;
            }
        }

        public int? Value
        {
            get
            {
                int value;
                // Null when Field2 is missing or too large for an int.
                return int.TryParse(this.Field2, out value) ? value : (int?)null;
            }
        }

        public MsiProgressDirection? Direction
        {
            get
            {
                switch (this.Field3)
                {
                    case "0":
                        return MsiProgressDirection.Forward;
                    case "1":
                        return MsiProgressDirection.Backward;
                }
                return null;
            }
        }

        public bool? NewState
        {
            get
            {
                // 1 maps to true and 0 to false; any other value, including null, gives null.
                switch (this.Field4)
                {
                    case "1":
                        return true;
                    case "0":
                        return false;
                }
                return null;
            }
        }

    }
}
