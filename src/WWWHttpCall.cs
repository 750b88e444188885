/*
 * connect checks the url, starts send as a task and has the response object run wait_coroutine.
 * That coroutine copies status, body and headers onto the response once the task ends. One static
 * HttpClient is shared by every call. Any exception in send, a timeout included, becomes
 * Result.error, so the coroutine reads task.Result without handling a fault.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;

// Carries out the request off the main thread and hands the result to the response on the frame loop,
// through its native_succeeded / native_failed messages.
public class WWWHttpCall : INativeHttpCall
{
	private const int DEFAULT_TIMEOUT_SECONDS = 30;

	private static readonly HttpClient s_client = new HttpClient();

	private class Result
	{
		public int status;
		public byte[] data;
		public Hashtable headers = new Hashtable();
		public string error;
	}

	public void complete(HttpCallResponse response)
	{
	}

	public void complete_with_error(HttpCallResponse response)
	{
	}

	public void connect(HttpCallRequest request, HttpCallResponse response)
	{
		if (request.Url == null)
		{
			response.ErrorCode = HttpCallResponse.NetworkErrors.ParameterError;
			response.ErrorStr = "No url to call.";
			// Fails at once through the same message the coroutine uses, without starting a task.
			response.SendMessage("native_failed", response.CallId);
			return;
		}

		response.StartCoroutine(wait_coroutine(send(request), response));
	}

	public int default_timeout()
	{
		return DEFAULT_TIMEOUT_SECONDS;
	}

	private static async Task<Result> send(HttpCallRequest request)
	{
		Result result = new Result();
		try
		{
			HttpRequestMessage message = new HttpRequestMessage(new HttpMethod(request.HttpMethodStr), request.Url);
			if (request.Data != null)
				message.Content = new ByteArrayContent(request.Data);
			foreach (DictionaryEntry header in request.consolidate_headers_for_json())
			{
				// Content headers such as Content-Type are refused on the request headers, so a
				// refused header is tried on the content. With no body it is dropped.
				if (!message.Headers.TryAddWithoutValidation(header.Key.ToString(), header.Value.ToString()) && message.Content != null)
					message.Content.Headers.TryAddWithoutValidation(header.Key.ToString(), header.Value.ToString());
			}

			// A ConnectTimeout of 0 or less falls back to 30 seconds. When the token cancels, the
			// exception is caught below.
			using (var timeout = new System.Threading.CancellationTokenSource(TimeSpan.FromSeconds(request.ConnectTimeout > 0 ? request.ConnectTimeout : DEFAULT_TIMEOUT_SECONDS)))
			using (HttpResponseMessage reply = await s_client.SendAsync(message, timeout.Token).ConfigureAwait(false))
			{
				result.status = (int)reply.StatusCode;
				result.data = await reply.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
				// Only response headers are copied; content headers stay on reply.Content.Headers.
				foreach (KeyValuePair<string, IEnumerable<string>> header in reply.Headers)
					result.headers[header.Key] = string.Join(", ", header.Value);
			}
		}
		catch (Exception e)
		{
			result.error = e.Message;
		}
		return result;
	}

	private static IEnumerator wait_coroutine(Task<Result> task, HttpCallResponse response)
	{
		// Polled once per frame, so the response is filled on the main thread, where Unity calls
		// are made.
		while (!task.IsCompleted)
			yield return null;

		Result result = task.Result;
		if (result.error != null)
		{
			response.ErrorCode = HttpCallResponse.NetworkErrors.NativeError;
			response.ErrorStr = result.error;
			response.SendMessage("native_failed", response.CallId);
			yield break;
		}

		response.StatusCode = (HttpCallResponse.HttpStatus)result.status;
		response.Data = result.data;
		response.set_headers(result.headers);
		response.SendMessage("native_succeeded", response.CallId);
	}
}
