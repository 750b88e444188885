// A platform's way of carrying out an HttpCallRequest and filling its HttpCallResponse.
public interface INativeHttpCall
{
	void complete(HttpCallResponse response);
	void complete_with_error(HttpCallResponse response);
	void connect(HttpCallRequest request, HttpCallResponse response);
	int default_timeout();
}
