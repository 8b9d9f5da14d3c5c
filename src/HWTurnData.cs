/*
 * Carries one turn's payload between client and server as XML: Serialize writes the three public
 * fields with XmlSerializer, and Deserialize reads them back into a new instance.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;

[System.Serializable]
public class HWTurnData 
{

	public int randomNumber;
	public string myStringData;
	public float[] someValues;

	public string Serialize() 
	{
        var serializer = new XmlSerializer(this.GetType());
        using (var writer = new StringWriter())
        {
            serializer.Serialize(writer, this);
            return writer.ToString();
        }
	}
	
	public static HWTurnData Deserialize(string data) 
	{
	    var deserializer = new XmlSerializer(typeof(HWTurnData));
        using (TextReader reader = new StringReader(data))
        {
            XmlTextReader xmlReader = new XmlTextReader(reader);
            // With no resolver set, the reader does not fetch external DTDs or entities that the
            // incoming text refers to.
            xmlReader.XmlResolver = null;
            return (HWTurnData)deserializer.Deserialize(xmlReader);
        }
	}	
}
