/*
 * Sends plain-text mail over SMTP to the host and port in its public fields: either a bug report
 * or a batch of level statistics, each to its own address. Send failures are caught and only
 * logged.
 */
using System;
using System.Collections.Generic;
using System.Net.Mail;
using System.Text;
using PlanetXSerializableClasses;
using UnityEngine;

public class EmailSender
{
	public string host = "localhost";
	public int port = 2525;
	public string fromAddress = "planetx@planetx.localhost";
	public string bugAddress = "bugs@planetx.localhost";
	public string statsAddress = "stats@planetx.localhost";

	public void Send(string _bugReport)
	{
		Send(bugAddress, "PlanetX bug report", _bugReport);
	}

	public void Send(List<LevelData> _data)
	{
		StringBuilder sb = new StringBuilder();
		foreach (LevelData data in _data)
		{
			// One line per result; an empty list still sends a mail with an empty body.
			sb.AppendLine(data.PresentData());
		}
		Send(statsAddress, "PlanetX level statistics", sb.ToString());
	}

	void Send(string _to, string _subject, string _body)
	{
		try
		{
			using (SmtpClient client = new SmtpClient(host, port))
			using (MailMessage mail = new MailMessage(fromAddress, _to, _subject, _body))
			{
				client.Send(mail);
			}
		}
		catch (Exception e)
		{
			// Not LogError: an error would start another bug report.
			Debug.Log("EmailSender: mail not sent: " + e.Message);
		}
	}
}
