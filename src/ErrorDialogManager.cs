/*
 * Serializes system dialogs so that only one is shown at a time. Each request is wrapped in Data
 * and queued. Open dequeues the head only while no dialog is marked open, chains Closed onto its
 * close action and shows it. Closed clears the mark and pulls the next request, so dialogs appear
 * one after another in request order. Initialize, hooked to UI manager initialization by the
 * static constructor, drops pending requests and resets the mark.
 */
using System;
using System.Collections.Generic;

public class ErrorDialogManager
{
	public class Data
	{
		public string message;

		public Action opened;

		public Action closed;

		public Action okButton;

		public Action cancelButton;

		public string okText;

		public string cancelText;

		public Data(string message, Action opened, Action closed, Action okButton, Action cancelButton, string okText, string cancelText)
		{
			this.message = message;
			this.opened = opened;
			this.closed = closed;
			this.okButton = okButton;
			this.cancelButton = cancelButton;
			this.okText = okText;
			this.cancelText = cancelText;
		}
	}

	private static Queue<Data> m_RequestQueue;

	private static bool m_Opened;

	static ErrorDialogManager()
	{
		m_RequestQueue = new Queue<Data>();
		UIManager.InitializedDelegate += Initialize;
	}

	public static void RequestSimple(string message, Action opened, Action closed, Action okButton, string okText)
	{
		// A simple request carries no cancel action or cancel text; both are passed as null.
		Request(message, opened, closed, okButton, null, okText, null);
	}

	public static void RequestConfirm(string message, Action opened, Action closed, Action closeButton, Action okButton, Action cancelButton, string okText, string cancelText)
	{
		Request(message, opened, closed, okButton, cancelButton, okText, cancelText);
	}

	private static void Request(string message, Action opened, Action closed, Action okButton, Action cancelButton, string okText, string cancelText)
	{
		Request(new Data(message, opened, closed, okButton, cancelButton, okText, cancelText));
	}

	private static void Request(Data req)
	{
		m_RequestQueue.Enqueue(req);
		Open();
	}

	private static void Open()
	{
		// While a dialog is up, new requests only wait in the queue. They are shown later from
		// Closed.
		if (!m_Opened && m_RequestQueue.Count > 0)
		{
			Data data = m_RequestQueue.Dequeue();
			// Closed runs after the caller's own close action. If that action is null, += leaves
			// just Closed, so the queue still advances.
			data.closed += Closed;
			DialogBase.SystemDialog.Open(data.message, data.opened, data.closed, data.okButton, data.okText, data.cancelButton, data.cancelText, false);
			m_Opened = true;
		}
	}

	private static void Closed()
	{
		m_Opened = false;
		Open();
	}

	private static void Initialize()
	{
		// Clearing the queue without showing anything also discards requests made before the UI
		// was ready.
		m_RequestQueue.Clear();
		m_Opened = false;
	}
}
